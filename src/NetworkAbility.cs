/*
 * Checks whether the device can reach the internet. Check filters by connection type, then pings
 * pingAddress and reports the result both to the callback and in the static isNetworkAvailable. On
 * first use, Instance creates a GameObject holding the component when none registered itself in
 * Awake.
 */
using System;
using System.Collections;
using UnityEngine;

public class NetworkAbility : MonoBehaviour {
    static NetworkAbility _instance = null;

    public static NetworkAbility Instance { get { return RequestInstance (); } set { _instance = value; } }

    static NetworkAbility RequestInstance () {
        if (_instance == null) {
            _instance = new GameObject ("NetworkAbility").AddComponent<NetworkAbility> ();
        }

        return _instance;
    }

    public static bool isNetworkAvailable {
        get;
        private set;
    }

    [SerializeField] bool allowWLAN = true;
    [SerializeField] bool allowRoaming = true;
    [SerializeField] string pingAddress = "8.8.8.8";
    [SerializeField] float waitingTime = 5f;
    Action<bool> actionCallback;

    /// <summary>
    /// Keeps the first instance; later ones do not replace it.
    /// </summary>
    void Awake () {
        if (!_instance) {
            _instance = this;
        }
    }

    public void Check (Action<bool> callback) {
        actionCallback = callback;

        bool check;

        // Wi-Fi or wired is governed by allowWLAN and mobile data by allowRoaming; with no
        // connection the callback gets false without a ping.
        switch (Application.internetReachability) {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                check = allowWLAN;
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                check = allowRoaming;
                break;
            default:
                check = false;
                break;
        }

        if (check) {
            StartCoroutine (Ping ());
        } else {
            isNetworkAvailable = false;
            actionCallback (false);
        }
    }

    IEnumerator Ping () {
        Ping ping = new Ping (pingAddress);
        Action<bool> callback = actionCallback;

        float waitStartTime = Time.time;
        while(!ping.isDone) {
            // After waitingTime seconds it stops waiting, frees the ping and reports false.
            if(Time.time - waitStartTime > waitingTime) {
                isNetworkAvailable = false;
                callback (false);
                ping.DestroyPing ();

                yield break;
            }

            yield return ping;
        }

        // Ping.time holds the round trip in milliseconds, so only a positive time counts as
        // reachable; here the callback runs before the flag is set.
        if (ping.time > 0) {
            callback (true);
            isNetworkAvailable = true;
        } else {
            callback (false);
            isNetworkAvailable = false;
        }

        ping.DestroyPing ();
    }

}
