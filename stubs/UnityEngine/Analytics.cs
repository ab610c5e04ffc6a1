// Stand-in for Unity Analytics and Unity Ads (UnityEngine.Analytics, UnityEngine.Advertisements):
// nothing is sent anywhere; each call logs what it was asked.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void SetUserId(string userId)
        {
            Debug.Log("Analytics: user id " + userId);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key.Trim() + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// The service starts itself with the game, as Unity's built-in ads do, and keeps a video
        /// loaded.
        /// </summary>
        public static bool IsReady()
        {
            return true;
        }

        public static void Show()
        {
            Debug.Log("Unity Ads: video shown");
        }
    }
}
