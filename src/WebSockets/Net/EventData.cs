/*
 * Holds one socket event's name and its argument list, and maps the name to an EventType value.
 * GetEventType compares the name against eight known names: message, connect, disconnect, open,
 * close, error, retry and reconnect. Any other name returns unknown. The class is marked
 * Serializable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WebSockets.Net
{
    [Serializable]
    public class EventData
    {
        private bool isDebugLog = false;

        private void NetDebug(object msg)
        {
            if(!isDebugLog) {
                return;
            }

            Debug.LogWarning("[NET DEBUG] SocketIO EventData : " + msg);
        }

        public string name { get; set; }

        public EventType GetEventType()
        {
            EventType evtype = EventType.unknown;
            // Matching is exact and case-sensitive; for example, "Connect" or a null name falls to
            // default and yields unknown.
            switch (name)
            {
                case "message":
                NetDebug("GetEventType message");
                evtype = EventType.message;
                    break;

                case "connect":
                NetDebug("GetEventType connect");
                evtype = EventType.connect;
                    break;

                case "disconnect":
                NetDebug("GetEventType disconnect");
                evtype = EventType.disconnect;
                    break;

                case "open":
                NetDebug("GetEventType open");
                evtype = EventType.open;
                    break;

                case "close":
                NetDebug("GetEventType close");
                evtype = EventType.close;
                    break;

                case "error":
                NetDebug("GetEventType error");
                evtype = EventType.error;
                    break;

                case "retry":
                NetDebug("GetEventType retry");
                evtype = EventType.retry;
                    break;

                case "reconnect":
                NetDebug("GetEventType reconnect");
                evtype = EventType.reconnect;
                    break;

                default:
                NetDebug("GetEventType default");
                evtype = EventType.unknown;
                    break;
            }

            return evtype;
        }

        /// <summary>
        /// Arguments stay untyped objects, and nothing here checks their count or types.
        /// </summary>
        public IList<object> arg { get; set; }


        static Dictionary<string, int> nb = null;
    }
}
