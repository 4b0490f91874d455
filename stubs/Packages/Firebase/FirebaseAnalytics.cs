// Stand-in for Firebase Analytics (Firebase.Analytics, Google): logged events are kept in a list and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Every event name logged, oldest first.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            LoggedEvents.Add(name);
            Debug.Log("[Firebase] event " + name);
        }
    }
}
