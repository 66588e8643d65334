// Stand-in for the Umeng analytics SDK (Umeng.GA): no service is reached; each call is written to
// the log as the event it would have sent.
using UnityEngine;

namespace Umeng
{
    public static class GA
    {
        public static string Channel { get; private set; }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Channel = channelId;
            Debug.Log("[Umeng] start " + appKey + " channel=" + channelId);
        }

        public static void Event(string eventId, int count)
        {
            Debug.Log("[Umeng] event " + eventId + " count=" + count);
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log("[Umeng] event " + eventId + " label=" + label);
        }
    }
}
