// Stands in for the way native SDK plugins answer the game: their replies reach the main thread in a later frame (as UnitySendMessage does); the SDK stand-ins post their answers here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class NativeCallbacks : MonoBehaviour
    {
        static NativeCallbacks runner;
        static List<Action> pending = new List<Action>();

        static NativeCallbacks() { EngineHost.OnReset += () => pending.Clear(); }

        public static void Post(Action answer)
        {
            if (runner == null)
            {
                var go = new GameObject("NativeCallbacks");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<NativeCallbacks>();
            }
            pending.Add(answer);
        }

        void Update()
        {
            if (pending.Count == 0) return;
            var now = pending;
            pending = new List<Action>();
            foreach (var answer in now) answer();
        }
    }
}
