/*
 * Stores one instance per type T; the setter only fills an empty or destroyed slot, so the first
 * registration wins.
 */
using UnityEngine;

public class Singleton<T> : JalnovexBehavior where T : MonoBehaviour {
    static T _instance;
    
    public static T Instance {
        get {
            return _instance;
        }

        set {
            if(_instance == null) {
                _instance = value;
            }
        }
    }
}
