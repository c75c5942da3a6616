/*
 * Lets a Dictionary pass through Unity serialization by copying it into parallel key and value
 * lists before serializing, then rebuilding it from those lists afterward. ToDictionary returns
 * the wrapped instance unchanged until deserialization replaces it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// Dictionaryをシリアライズする為の拡張クラス
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
[Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys;
 
    [SerializeField]
    private List<TValue> values;
 
    private Dictionary<TKey, TValue> target;
    /// <summary>
    /// シリアライズした後にデシリアライズしてDictionaryにして返す
    /// </summary>
    public Dictionary<TKey, TValue> ToDictionary() { return target; }
 
       
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="target"></param>
    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
 
    /// <summary>
    /// シリアライズ前に呼ばれる
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }
 
    /// <summary>
    /// デシリアライズ後に呼ばれる
    /// </summary>
    public void OnAfterDeserialize()
    {
        // Uses the shorter list's length, so unmatched trailing keys or values are dropped. For
        // example, 3 keys and 2 values give 2 entries.
        var count = Math.Min(keys.Count, values.Count);
               
        // Dictionary初期化
        target = new Dictionary<TKey, TValue>(count);
               
        // デシリアライズ
        for (var i = 0; i < count; ++i)
        {
            // Add throws if a key appears twice in the list.
            target.Add(keys[i], values[i]);
        }
    }
}
