// Stands in for the GameAnalytics SDK (GA.API and its example scene's GA_ExampleHighScore): events are accepted and logged; nothing is sent.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName, float value) { Debug.Log("GameAnalytics: design " + eventName + " = " + value); }
        }

        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount) { Debug.Log("GameAnalytics: business " + eventName + " " + amount + " " + currency); }
        }
    }
}

public static class GA_ExampleHighScore
{
    public static void GameOver(Vector3 position) { Debug.Log("GameAnalytics example: game over at " + position); }
}
