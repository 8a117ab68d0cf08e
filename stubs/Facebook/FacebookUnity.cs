// Stands in for the Facebook SDK's newer API (namespace Facebook.Unity): initialising succeeds, nobody is ever logged in.
namespace Facebook.Unity
{
    public interface IResult { }

    public class AccessToken { }

    public class FB
    {
        static FB() { UnityEngine.EngineHost.OnReset += () => IsInitialized = false; }

        public static bool IsInitialized { get; protected set; }
        public static bool IsLoggedIn { get { return false; } }

        public static void LogOut()
        {
            UnityEngine.Debug.Log("Facebook: log out (nobody is logged in)");
        }
    }
}

namespace Facebook.Unity.Canvas
{
    // The game imports this namespace without using a type of it.
    internal static class CanvasImport { }
}
