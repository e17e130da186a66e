// Small working replacement for ControlFreak2's input: named axes that the on-screen controls set
// (here the host sets them, as a player's thumb would) and the scripts read.
using System.Collections.Generic;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;

        // What an on-screen stick or button writes: -1 to 1, 0 when let go.
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void Clear() => axes.Clear();
    }
}
