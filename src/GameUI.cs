/*
 * Holds one static object per type argument; only the first non-null assignment is kept, and
 * reading it before then logs an error and returns null.
 */
using UnityEngine;

public class GameUI<T>: MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                Debug.LogError("An instance of " + typeof(T) + " is not to be instance object.");
                return null;
            }

            return _instance;
        }

        set { if (_instance == null) _instance = value; }
    }
}
