// Stands in for the Leanplum SDK (namespace LeanplumSDK): starting is accepted and logged, no server is reached, and every variable keeps its default value.
using System;
using UnityEngine;

namespace LeanplumSDK
{
    public class Var<T>
    {
        internal Var(T defaultValue)
        {
            Value = defaultValue;
        }

        public T Value { get; private set; }
    }

    public static class Var
    {
        public static Var<T> Define<T>(string name, T defaultValue)
        {
            Debug.Log("Leanplum: variable " + name + " = " + defaultValue);
            return new Var<T>(defaultValue);
        }
    }

    public abstract class LeanplumSDKObject { }
    public class LeanplumNative : LeanplumSDKObject { }
    public class LeanplumAndroid : LeanplumSDKObject { }

    public static class LeanplumFactory
    {
        public static LeanplumSDKObject SDK { get; set; }
    }

    public interface ISocketUtils { }
    public class SocketUtils : ISocketUtils { }

    public static class SocketUtilsFactory
    {
        public static ISocketUtils Utils { get; set; }
    }

    public static class Leanplum
    {
        public delegate void StartHandler(bool success);
        public delegate void VariablesChangedHandler();

        public static event StartHandler Started;
        public static event VariablesChangedHandler VariablesChanged;

        static Leanplum() { EngineHost.OnReset += () => { Started = null; VariablesChanged = null; }; }

        public static void SetAppVersion(string version) { Debug.Log("Leanplum: app version " + version); }
        public static void SetAppIdForDevelopmentMode(string appId, string accessKey) { Debug.Log("Leanplum: development app " + appId); }
        public static void SetAppIdForProductionMode(string appId, string accessKey) { Debug.Log("Leanplum: production app " + appId); }

        public static void Start()
        {
            Debug.Log("Leanplum: started with " + (LeanplumFactory.SDK == null ? "no backend" : LeanplumFactory.SDK.GetType().Name) + "; variables keep their defaults");
            NativeCallbacks.Post(() =>
            {
                Started?.Invoke(true);
                VariablesChanged?.Invoke();
            });
        }
    }
}
