/*
 * Static helpers over PlayerPrefs that store DateTime and bool values and pass ints straight
 * through.
 */
using System;
using UnityEngine;

namespace VALRABEX.Utils
{
    /// <summary>
    /// PlayerPrefs for dates and flags; a DateTime is kept as its binary form, so it comes back
    /// exactly.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static DateTime GetDateTime(string key, DateTime defaultValue)
        {
            string stored = PlayerPrefs.GetString(key, null);
            // GetString with a null default gives null for a missing key, so defaultValue is
            // returned; a stored string that is not a long makes long.Parse throw.
            return stored == null ? defaultValue : DateTime.FromBinary(long.Parse(stored));
        }

        public static void SetDateTime(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.ToBinary().ToString());
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            // A missing key yields the default as 1 or 0, so defaultValue comes back; any stored
            // int other than 1 reads as false.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
