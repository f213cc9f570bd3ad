/*
 * Wraps Unity PlayerPrefs behind a lazily created shared instance, adding default values on reads.
 */
using UnityEngine;
using System;

public class SharedPreUtils
{
    public static SharedPreUtils instance;

    public static SharedPreUtils GetInstance()
    {
        if (instance == null)
            instance = new SharedPreUtils();

        return instance;
    }

    public string getstring(string key)
    {
        // A missing key returns "0", not an empty string.
        return PlayerPrefs.GetString(key, "0");
    }

    public void putstring(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public void putFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public void putInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool getBool(string key, bool value)
    {
        // Reads the int with default 0, so a missing key gives false and any nonzero int gives
        // true.
        return Convert.ToBoolean(PlayerPrefs.GetInt(key));
    }

    public void remove(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public float getFloat(string key, int def)
    {
        // The int default widens to float, e.g. 5 becomes 5f.
        return PlayerPrefs.GetFloat(key, def);
    }

    public int getInt(string key, int def)
    {
        return PlayerPrefs.GetInt(key, def);
    }
}
