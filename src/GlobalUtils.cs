/*
 * Opens the store page of one of two other games and records an analytics event for that choice;
 * it also wraps Unity's logging calls in plain static methods.
 */
using UnityEngine;
using Assets.Scripts.Analytics;

public static class GlobalUtils
{
    public static void PlayWordslide()
    {
        Application.OpenURL("market://details?id=com.example.wordslide");
        AnalyticsManager.WentToWordSlide();
    }

    public static void PlayGriddition()
    {
        Application.OpenURL("market://details?id=com.example.griddition");
        AnalyticsManager.WentToGriddition();
    }

    public static void WrappedLogger(string s)
    {
        Debug.Log(s);
    }

    public static void WrappedLogFormat(string s, params object[] parameters)
    {
        Debug.LogFormat(s, parameters);
    }
}
