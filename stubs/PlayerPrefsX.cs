// A stand-in for PlayerPrefsX, an add-on to Unity's PlayerPrefs that saves arrays: the members this game
// calls, kept through PlayerPrefs as comma-separated text.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
        return true;
    }

    /// <summary>The saved array, or defaultSize copies of defaultValue when the key is absent.</summary>
    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (!PlayerPrefs.HasKey(key)) return Enumerable.Repeat(defaultValue, defaultSize).ToArray();
        return Array.ConvertAll(PlayerPrefs.GetString(key).Split(',', StringSplitOptions.RemoveEmptyEntries), int.Parse);
    }
}
