// Stand-in for Control Freak 2 (ControlFreak2.CF2Input), the touch-input package: it reads the keys
// that the host presses (down for one frame, up the next) and the axes that it holds.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out var v) ? v : 0;
    }
}
