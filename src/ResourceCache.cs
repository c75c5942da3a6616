/*
 * Caches prefabs loaded from Resources by path, so each path is loaded only once. Clear empties
 * the cache so later calls load again.
 */
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// リソースのキャッシュ管理用クラス
/// </summary>
public static class ResourceCache
{
    private static readonly Dictionary<string, GameObject> mList = new Dictionary<string, GameObject>();
 
    /// <summary>
    /// リソースの取得
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static GameObject Load(string path)
    {
        if(!mList.ContainsKey(path))
        {
            // A null result is cached too, so a bad path is not retried until Clear is called.
            mList[path] = Resources.Load<GameObject>(path);
        }
        return mList[path];
    }
 
    /// <summary>
    /// キャッシュをクリア
    /// </summary>
    public static void Clear()
    {
        mList.Clear();
    }
}
