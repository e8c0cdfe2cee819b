// Stand-in for Standard Assets' cross-platform input: the on-screen joystick sets the axes.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput;

public static class CrossPlatformInputManager
{
    static readonly Dictionary<string, float> axes = new();

    public static float GetAxis(string name) => axes.GetValueOrDefault(name);

    public static void SetAxis(string name, float value) => axes[name] = value;
}
