// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics.CustomEvent): nothing is sent; each event is kept
// in a list and printed with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>Every event sent, in order, with a copy of its parameters (empty when it had none).</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events
            = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null
                ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            Console.WriteLine("[analytics] " + customEventName
                + string.Concat(data.Select(p => " " + p.Key + "=" + p.Value).ToArray()));
        }
    }
}
