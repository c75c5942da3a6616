/*
 * Stores any object in PlayerPrefs as JSON and reads it back. Unlike PlayerPrefsDictionaryUtils,
 * GetObject passes a missing key's empty string straight to JsonUtility.
 */
using UnityEngine;


public static class PlayerPrefsUtils
{
    public static void SetObject<T>(string key ,T obj)
    {
        string serializeValue = JsonUtility.ToJson(obj);
        PlayerPrefs.SetString(key, serializeValue);
    }

    public static T GetObject<T>(string key)
    {
        string value = PlayerPrefs.GetString(key);
        return JsonUtility.FromJson<T>(value);
    }


    public static void RemoveObject<T>(string key) {
        PlayerPrefs.DeleteKey(key);
    }
}
