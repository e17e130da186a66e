using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tints the renderers of this object and its children: between two colours in turn while
/// flashing, one colour while set, and their own colour back when both are off. Flashing shows
/// over a set colour.
/// </summary>
public class FlashingController : MonoBehaviour
{
    public float flashTime = 0.5f;
    List<Renderer> renderers;
    List<Color> ownColors;
    Color first, second, color;
    bool flashing, colored, showFirst;
    float timer;

    public void SetColorFlash(Color first, Color second)
    {
        this.first = first;
        this.second = second;
        flashing = true;
        showFirst = true;
        timer = 0;
        Show();
    }

    public void SetColorFlashOFF()
    {
        flashing = false;
        Show();
    }

    public void SetColor(Color color)
    {
        this.color = color;
        colored = true;
        Show();
    }

    public void SetColorOFF()
    {
        colored = false;
        Show();
    }

    void Update()
    {
        if (!flashing)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer >= flashTime)
        {
            timer = 0;
            showFirst = !showFirst;
            Show();
        }
    }

    void Show()
    {
        if (renderers == null)
        {
            renderers = new List<Renderer>();
            ownColors = new List<Color>();
            Collect(transform);
        }
        for (int i = 0; i < renderers.Count; i++)
        {
            renderers[i].material.color = flashing ? (showFirst ? first : second) : colored ? color : ownColors[i];
        }
    }

    void Collect(Transform t)
    {
        foreach (Renderer r in t.GetComponents<Renderer>())
        {
            renderers.Add(r);
            ownColors.Add(r.material.color);
        }
        foreach (Transform child in t)
        {
            Collect(child);
        }
    }
}
