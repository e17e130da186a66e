using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the level's briefings on the briefing panel.
/// </summary>
public class MissionUI : MonoBehaviour {

	public GameObject pnBriefing;
	public Text txtBriefing;

	/// <summary>
	/// Opens the briefing panel with the text and leaves it open; the next briefing replaces it.
	/// </summary>
	public void btnOpenBriefingDontAutoclose(string text)
	{
		txtBriefing.text = text;
		pnBriefing.SetActive (true);
	}
}
