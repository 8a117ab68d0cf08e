/*
 * Spawns fireworkCount fireworks as children, each a random fireworkList prefab, pausing minTime
 * to maxTime seconds between them; Show stops any run still going, so a second call restarts the
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishFireworks : JalnovexBehavior
{
    [SerializeField]
    private GameObject[] fireworkList;

    private Coroutine fireworkCoroutine;

    public int fireworkCount = 5;

    public float minTime = 0.2f;
    public float maxTime = 1.0f;

    public void Show()
    {
        if (fireworkCoroutine != null)
            StopCoroutine(fireworkCoroutine);
        fireworkCoroutine = StartCoroutine(FireworkUpdate());
    }

    IEnumerator FireworkUpdate()
    {
        int spawnedCount = 0;

        GameObject obj;
        while (spawnedCount < fireworkCount)
        {
            obj = TalteBex.JalnovexTools.InstantiateAsChildLocal(fireworkList[Random.Range(0, fireworkList.Length)], transform);
            // x spans plus or minus the camera's orthographic size (half the view height); y sits
            // that distance below this object.
            obj.transform.localPosition = new Vector3(Random.Range(-Camera.main.orthographicSize, Camera.main.orthographicSize), -Camera.main.orthographicSize, 0.0f);
            spawnedCount++;
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
        }
    }
}
