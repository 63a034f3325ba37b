// Stand-ins of the ad and analytics services (ConsoliAds, AdColony, GameAnalytics): each call is
// logged; no ad is fetched or shown and no event leaves the machine.
using System;
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void ShowInterstitial(int sceneIndex)
    {
        Debug.Log("ads: interstitial " + sceneIndex);
    }
}

namespace AdColony
{
    public static class Ads
    {
        public static ActionQueue SharedGameObject { get; } = new ActionQueue();

        public static void DestroyAd(string id)
        {
            Debug.Log("ads: ad " + id + " destroyed");
        }
    }

    /// <summary>Runs actions from any thread on the engine's loop, at the next frame.</summary>
    public class ActionQueue
    {
        public void EnqueueAction(Action action)
        {
            Engine.MainThread.Enqueue(action);
        }
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("analytics: " + eventName);
        }
    }
}
