/*
 * Keeps player values in Unity's PlayerPrefs under string keys; each getter passes its default on,
 * so a missing key gives it back. Bools are stored through the int methods as 1 or 0.
 */
using UnityEngine;

/// <summary>
/// Saved player values, kept in PlayerPrefs. Each getter returns its default when nothing is stored.
/// </summary>
public static class PlayerData
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        // Any stored int other than 1 reads as false. A missing key returns the default as 1 or 0,
        // so GetBool(k, true) on a new key gives true.
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
