/*
 * A persistent singleton that calls registered callbacks repeatedly at set intervals. Register
 * assigns an id and stores a Node holding its next alarm time. Each Update checks every node
 * against scaled game time or RealTime, as the node asks, and fires and reschedules those that are
 * due. Unregister only queues the id; removal happens after the check loop, so the dictionary is
 * never changed while it is being enumerated. Both static entry points do nothing when no instance
 * exists, and Register then returns 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    public class Timer : MonoSingletonUndyingPassive<Timer>
    {
        int id;
        Dictionary<int, Node> nodes = new Dictionary<int, Node>();
        List<int> waitUnregister = new List<int>();

        public static void Unregister(int id)
        {
            if (null == Timer.INST)
                return;

            Timer.INST.unregister(id);
        }

        public static int Register(float interval, System.Action callback, bool ignoreTimeScale)
        {
            if (null == Timer.INST)
                return 0;

            int id = Timer.INST.newID;
            Timer.INST.register(id, interval, callback, ignoreTimeScale);

            return id;
        }

        int newID
        {
            get
            {
                // Ids start at 1 and wrap back to 1 at int.MaxValue, so Register never returns 0
                // for a real timer.
                ++id;
                if (int.MaxValue == id)
                    id = 1;

                return id;
            }
        }

        #region Unity MonoBeh interface

        void OnDestroy()
        {
            nodes.Clear();
            nodes = null;
        }

        void Update()
        {
            float gameTime = Time.time;
            float realTime = RealTime.time;
            foreach (KeyValuePair<int, Node> each in nodes)
            {
                each.Value.Check(gameTime, realTime);
            }

            // Removal waits until here because a Dictionary cannot be changed inside its own
            // foreach.
            foreach (int each in waitUnregister)
            {
                // The check covers ids queued twice in one frame.
                if (IsExist(each))
                    nodes.Remove(each);
            }

            waitUnregister.Clear();
        }

        #endregion

        void unregister(int id)
        {
            // Unknown ids are ignored.
            if (false == IsExist(id))
                return;

            waitUnregister.Add(id);
        }

        bool IsExist(int id)
        {
            Node value;
            bool exist = nodes.TryGetValue(id, out value);
            return exist;
        }

        void register(int id, float interval, System.Action callback, bool ignoreTimeScale)
        {
            Node node;
            // A duplicate id is logged and the existing node is kept.
            if (nodes.TryGetValue(id, out node))
            {
                Dev.Log.Warning(string.Concat("[DC] already existing timer node : \"", id, "\""));
                return;
            }

            node = new Node();
            node.id = id;
            node.interval = interval;
            node.callback = callback;
            node.ignoreTimeScale = ignoreTimeScale;
            node.Init();

            nodes.Add(id, node);
        }

        class Node
        {
            public int id;

            public float interval;
            public System.Action callback;
            public bool ignoreTimeScale;

            private float alarmAt;

            public void Init()
            {
                // The next alarm is the chosen clock's current time plus interval.
                alarmAt = (ignoreTimeScale ? RealTime.time : Time.time) + interval;
            }

            public void Check(float curTime, float realTime)
            {
                float elipsed_time = ignoreTimeScale ? realTime : curTime;

                if (elipsed_time < alarmAt)
                    return;

                callback();
                // Rescheduled from the current time, not the old alarm, so a node fires at most
                // once per frame; for example, interval 1 checked at 1.05 fires next at 2.05, and
                // interval 0 fires every frame.
                Init();
            }
        }
    }
}
