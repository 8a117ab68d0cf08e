// Stands in for the anti-cheat toolkit's ObscuredPrefs settings that the game sets (CodeStage.AntiCheat.ObscuredTypes).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static partial class ObscuredPrefs
    {
        public enum DeviceLockLevel { None, Soft, Strict }

        public static DeviceLockLevel lockToDevice;
        public static Action onPossibleForeignSavesDetected;
        static string cryptoKey = "e806f6";

        public static void SetNewCryptoKey(string newKey) { cryptoKey = newKey; }
    }
}
