/*
 * Looks up server addresses over HTTP. The constructor builds a lookup address from project,
 * platform and version, then runs the supplied iterator as a coroutine on the owner, keeping the
 * last value it yielded in result. DiscoverService is the iterator normally supplied; it yields
 * the response body, or -1 on any failure.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace MelbeRix
{
    public class DiscoveryService
    {
        public static string connectionStrPrefix = "http://discovery.example/game-discovery/";
        /// <summary>
        /// This is static so that DiscoverService, which has no instance, can read the address the
        /// latest constructor built.
        /// </summary>
        private static string connectionStr;
        private readonly IEnumerator target;
        public object result;

        public DiscoveryService(string project, string platform, string version, MonoBehaviour inOwner,
            IEnumerator inTarget)
        {
            connectionStr = connectionStrPrefix + GetDiscoveryString(project, platform, version);
            target = inTarget;
            // StartCoroutine runs Run up to its first yield at once, so the download happens here,
            // after connectionStr is set.
            coroutine = inOwner.StartCoroutine(Run());
        }

        public Coroutine coroutine { get; private set; }

        private IEnumerator Run()
        {
            while (target.MoveNext())
            {
                result = target.Current;
                yield return result;
            }
        }

        public static IEnumerator DiscoverService()
        {
            Debug.LogWarning("Trying to discover the following: " + connectionStr);
            string message;
            try
            {
                // DownloadString blocks the calling thread, here Unity's main thread, until the
                // response arrives or fails.
                using (WebClient client = new WebClient())
                    message = client.DownloadString(connectionStr);
                Debug.Log("Message is: " + message);
            }
            catch
            {
                Debug.LogError("Unable to acquire message!");
                message = "-1";
            }
            yield return message;
            yield break;
        }

        private string GetDiscoveryString(string project, string platform, string version)
        {
            string result = string.Empty;
            // Unknown project names add nothing, and unknown platforms fall back to the Android
            // code. For example, an iOS build of an unlisted project with version string 7 gives
            // ios7.
            switch (project)
            {
                case "Gears of Steal":
                    result += "gos";
                    break;
                case "Retro Wings":
                    result += "rw";
                    break;
            }
            switch (platform)
            {
                case "iOS":
                    result += "ios";
                    break;
                case "Android":
                    result += "and";
                    break;
                default:
                    result += "and";
                    break;
            }
            result += version;
            return result;
        }
    }
}
