// Stand-in for the on-screen joystick package (UnityStandardAssets.CrossPlatformInput): one set
// of virtual axes that the host sets, as a thumb on the stick would.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
        public static void SetAxis(string name, float value) { axes[name] = UnityEngine.Mathf.Clamp(value, -1, 1); }
    }
}
