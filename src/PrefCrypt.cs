using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps a purchase flag in PlayerPrefs under its key as a hash of key and value, so the saved
/// value does not read as a plain 0/1. A missing or unknown value reads false.
/// </summary>
public static class PrefCrypt
{
    static string Hash(string key, bool value)
    {
        byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(key + ":" + value));
        return Convert.ToHexString(bytes);
    }

    public static bool GetBool(string key)
    {
        return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key) == Hash(key, true);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetString(key, Hash(key, value));
    }
}
