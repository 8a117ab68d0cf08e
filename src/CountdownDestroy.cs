/*
 * Destroys its own GameObject countdownSecond seconds after Start runs.
 */
using UnityEngine;

public class CountdownDestroy : MonoBehaviour {
    public float countdownSecond;

    void Start () {
        DestroyObject (gameObject, countdownSecond);
    }
}
