// Stand-in for the OUYA SDK's OuyaInputManager: controller state as the host sets it.
using System.Collections.Generic;

public static class OuyaInputManager
{
    static readonly Dictionary<(string, OuyaSDK.OuyaPlayer), float> axes = new Dictionary<(string, OuyaSDK.OuyaPlayer), float>();
    static readonly HashSet<(OuyaSDK.KeyEnum, OuyaSDK.OuyaPlayer)> buttons = new HashSet<(OuyaSDK.KeyEnum, OuyaSDK.OuyaPlayer)>();

    public static float GetAxis(string axis, OuyaSDK.OuyaPlayer player)
    {
        float v;
        return axes.TryGetValue((axis, player), out v) ? v : 0f;
    }

    public static bool GetButton(OuyaSDK.KeyEnum key, OuyaSDK.OuyaPlayer player)
    {
        return buttons.Contains((key, player));
    }

    public static void SetAxis(string axis, OuyaSDK.OuyaPlayer player, float value)
    {
        axes[(axis, player)] = value;
    }

    public static void SetButton(OuyaSDK.KeyEnum key, OuyaSDK.OuyaPlayer player, bool down)
    {
        if (down) buttons.Add((key, player));
        else buttons.Remove((key, player));
    }
}
