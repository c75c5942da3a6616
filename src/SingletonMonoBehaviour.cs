/*
 * Gives each derived component one shared instance, found lazily in the scene and kept across
 * scene loads. Extra copies remove themselves in Awake.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    
    private static T instance;
    
    public static T Instance {
        get
        {
            if( instance == null )
            {
                instance = (T)FindObjectOfType(typeof(T));

                if( instance == null )
                {
                    // Instance stays null here, so callers still get null after the error is
                    // logged.
                    Debug.LogError( typeof(T) + "is nothing" );
                }
            }
                
            return instance;
        }
    }


    protected virtual void Awake () {
        // 他のゲームオブジェクトにアタッチされているか調べる。
        // アタッチされていない場合は、引き続き処理を行う。
        // アタッチされている場合は破棄する。
        if (this != Instance) {
            // Destroy(this) removes only this component and leaves its GameObject in place.
            Destroy(this);
            return;
        }
        // このゲームオブジェクトを破棄しない。
        DontDestroyOnLoad(gameObject);
    }
    
    protected virtual void Init() {}

}
