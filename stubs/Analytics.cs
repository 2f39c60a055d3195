// Stand-in for the analytics service, not the service: it sends nothing and keeps the user id and
// each event it is given, where a test can read them.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static string UserId;
        public static List<(string name, IDictionary<string, object> data)> Events = new List<(string, IDictionary<string, object>)>();

        public static void SetUserId(string userId) => UserId = userId;

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Events.Add((customEventName, eventData));
    }
}
