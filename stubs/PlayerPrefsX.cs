// Replacement for the PlayerPrefsX utility script (bools and arrays over PlayerPrefs), with only the
// members the game calls. Each value is stored under exactly the key it is given.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetBool(string name, bool value) => PlayerPrefs.SetInt(name, value ? 1 : 0);

    public static bool GetBool(string name) => PlayerPrefs.GetInt(name) == 1;

    public static void SetIntArray(string key, int[] intArray) => PlayerPrefs.SetString(key, string.Join(",", intArray));

    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored.Length == 0 ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }

    /// <summary>Each entry is stored as its length, a colon, then its characters, so any string
    /// round-trips.</summary>
    public static void SetStringArray(string key, string[] stringArray)
    {
        var stored = new StringBuilder();
        foreach (string s in stringArray) stored.Append(s.Length).Append(':').Append(s);
        PlayerPrefs.SetString(key, stored.ToString());
    }

    public static string[] GetStringArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        var result = new List<string>();
        for (int i = 0; i < stored.Length;)
        {
            int colon = stored.IndexOf(':', i);
            int length = int.Parse(stored.Substring(i, colon - i));
            result.Add(stored.Substring(colon + 1, length));
            i = colon + 1 + length;
        }
        return result.ToArray();
    }
}
