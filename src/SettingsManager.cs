/*
 * Wraps PlayerPrefs under fixed key names for music and sound settings, storing booleans as ints.
 */
using UnityEngine;

public static class SettingsManager
{
    public const string isMusicLoop = "isMusicLoop";
    public const string isMusicMuted = "isMusicMuted";
    public const string isSoundMuted = "isSoundMuted";
    public const string volumeMusic = "volumeMusic";
    public const string volumeSound = "volumeSound";

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    /// <summary>
    /// GetInt and GetFloat return 0 for a missing key; use HasKey to tell that apart from a stored
    /// 0.
    /// </summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static bool GetBoolean(string key)
    {
        // Only the value 1 reads as true, so a missing key reads as false.
        return PlayerPrefs.GetInt(key) == 1;
    }

    public static void SetBoolean(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
}
