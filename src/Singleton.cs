using UnityEngine;

//##########################################################

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T mInstance;

    //##########################################################
    // The one registered by its Awake; where there is none, a new object with T is made and kept across scenes.
    public static T Instance {
        get {
            if (mInstance == null) {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                go.AddComponent<T>();
            }
            return mInstance;
        }
    }

    //##########################################################
    public virtual void Awake() {
        mInstance = this as T;
    }
}
