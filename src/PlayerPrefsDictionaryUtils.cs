/*
 * Saves objects and dictionaries in PlayerPrefs as JSON strings. SetObject and GetObject do the
 * JSON step. A dictionary is first turned into a DictionaryWrap holding parallel key and value
 * arrays, because JsonUtility does not serialize a Dictionary directly, and it is rebuilt from
 * those arrays on load. A missing or empty stored string returns the caller's default.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerPrefsDictionaryUtils
{
    public static void SetDictionary<K, V>(string key, Dictionary<K, V> dic) {
        SetObject(key, new DictionaryWrap<K, V>(dic));
    }
    public static Dictionary<K, V> GetDictionary<K, V>(string key, Dictionary<K, V> def = null) {
        var wrap = GetObject<DictionaryWrap<K, V>>(key);
        return wrap != null ? wrap.ToDictionary() : def;
    }

    public static void SetObject<T>(string key, T obj) {
        var json = JsonUtility.ToJson(obj);
        PlayerPrefs.SetString(key, json);
    }
    public static T GetObject<T>(string key, T def = default(T)) {
        var json = PlayerPrefs.GetString(key);
        return !string.IsNullOrEmpty(json) ? JsonUtility.FromJson<T>(json) : def;
    }

    [Serializable]
    class DictionaryWrap<K, V>
    {
        [SerializeField]
        K[] keys;
        [SerializeField]
        V[] values;

        public DictionaryWrap(Dictionary<K, V> dic) {
            keys = dic.Keys.ToArray();
            values = dic.Values.ToArray();
        }

        public Dictionary<K, V> ToDictionary() {
            // Relies on both arrays having the same length and order, as the constructor writes
            // them from one dictionary.
            return keys
                .Select((k, i) => new { k = k, v = values[i] })
                .ToDictionary(a => a.k, a => a.v);
        }
    }
}
