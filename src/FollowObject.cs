/*
 * Snaps this object's world position to target's every frame and leaves rotation unchanged.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour {
    public Transform target;

    void Update () {
        transform.position = target.position;
    }
}
