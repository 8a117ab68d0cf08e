/*
 * Keeps its GameObject alive when Unity loads a new scene.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    void Awake () {
        DontDestroyOnLoad (gameObject);
    }
}
