// Stand-in for the GameAnalytics SDK: events are written to the log, nothing is sent.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName, float eventValue)
            {
                Debug.Log("GA design event " + eventName + ": " + eventValue);
            }
        }

        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
                Debug.Log("GA business event " + eventName + ": " + amount + " " + currency);
            }
        }
    }
}
