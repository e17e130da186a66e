// Small working replacement for the Ultimate Rope package: the rope's extension changes within
// its extensible length.
using UnityEngine;

public class UltimateRope : MonoBehaviour
{
    public enum ERopeExtensionMode { LinearExtensionIncrement }

    public float ExtensibleLength = 10;
    public float m_fCurrentExtension;

    // Lengthens (or, with a negative increment, shortens) the rope, never below none or past
    // ExtensibleLength.
    public void ExtendRope(ERopeExtensionMode mode, float increment)
    {
        m_fCurrentExtension = Mathf.Clamp(m_fCurrentExtension + increment, 0, ExtensibleLength);
    }
}
