// Stand-in for the analytics service: each event is written to the output.
using UnityEngine;

public static class CustomAnalytics
{
    public static void logDesignEvent(string eventName)
    {
        Debug.Log("Analytics design event: " + eventName);
    }

    public static void logLevelStarted(string message, string level)
    {
        Debug.Log("Analytics level started: " + message + level);
    }

    public static void logLevelFailed(string message, string level)
    {
        Debug.Log("Analytics level failed: " + message + level);
    }

    public static void logLevelCompleted(string message, string level)
    {
        Debug.Log("Analytics level completed: " + message + level);
    }
}
