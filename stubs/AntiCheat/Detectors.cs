// Stands in for the anti-cheat toolkit's detectors (CodeStage.AntiCheat.Detectors): they hold the game's callback and report nothing, as no cheating can happen here.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public static partial class ObscuredCheatingDetector
    {
        static Action detected;

        public static void StartDetection(Action callback) { detected = callback; }
    }

    public partial class SpeedHackDetector : MonoBehaviour
    {
        public static SpeedHackDetector Instance { get; private set; }
        public float interval = 1f;
        public byte maxFalsePositives = 3;
        public int coolDown = 30;
        Action detected;

        void Awake() { if (Instance == null) Instance = this; }
        void OnDestroy() { if (Instance == this) Instance = null; }

        public static void StartDetection(Action callback, float checkInterval, byte maxErrors, int coolDown)
        {
            if (Instance == null) new GameObject("Speed Hack Detector").AddComponent<SpeedHackDetector>();
            Instance.detected = callback;
            Instance.interval = checkInterval;
            Instance.maxFalsePositives = maxErrors;
            Instance.coolDown = coolDown;
        }
    }
}
