/*
 * Collects loader registrations for one category and runs them as an iterator. Each node's loader
 * is called repeatedly until its count is used up, and every returned amount is yielded to the
 * caller as progress. After optional waits for the FSM idle state and ABManager, it runs all
 * linkers, then two completion passes, broadcasts Finished0 and Finished1, and clears the nodes.
 * Open must come before Register, and Ready announces the start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    public class LoadingWorker
    {
        /// <summary>
        /// One registration. count is the work still owed, reduced by each loader return; onStart
        /// and onEnd bracket that node's loop; linker runs after all loaders; onComplete receives
        /// both finish steps.
        /// </summary>
        public class Node
        {
            public string name = null;
            public Delegator.INT loader = null;
            public Delegator.VOID linker = null;
            public Delegator.VOID onStart = null;
            public Delegator.VOID onEnd = null;
            public Delegator.LoadingStep onComplete = null;
            public int count = 0;
        }

        /// <summary>
        /// None after Open or Close, Ready once a loader is registered, Busy while Load runs,
        /// Finished when Load ends or finds no nodes.
        /// </summary>
        public enum State
        {
            None = 0,
            Ready,
            Busy,
            Finished,
        }

        private int maxCount = 1;
        private int curCount = 0;
        public List<Node> nodes = null;
        public Loading.Cat category;

        public State state = State.None;

        public LoadingWorker() { }

        public int Count
        {
            get
            {
                return (null == this.nodes) ? 0 : this.nodes.Count;
            }
        }

        public void Open(Loading.Cat cat)
        {
            this.nodes = new List<Node>();
            this.category = cat;
            this.maxCount = 0;
            this.curCount = 0;
            this.state = State.None;
        }

        public void Close()
        {
            if (null != this.nodes)
            {
                this.nodes.Clear();
                this.nodes = null;
            }
            this.state = State.None;
        }

        /// <summary>
        /// Ignores any event that is not a Loading.
        /// </summary>
        public void Register(IEvent iEvent)
        {
            if (iEvent is Loading)
            {
                var ev = iEvent as Loading;
                this.RegisterLoader(ev.count, ev.loader, ev.linker, ev.onStart, ev.onEnd, ev.onComplete);
            }
        }

        private void RegisterLoader(int count, Delegator.INT loader, Delegator.VOID linker, Delegator.VOID onStart, Delegator.VOID onEnd, Delegator.LoadingStep callback)
        {
            // Registering while Busy fails the assertion; registering after Finished sets Ready
            // again.
            Evaluation.ASSERT(LoadingWorker.State.Busy != this.state);
            this.state = LoadingWorker.State.Ready;
            this.maxCount += count;
            Node node = new Node();
            node.onComplete = callback;
            node.loader = loader;
            node.linker = linker;
            node.onStart = onStart;
            node.onEnd = onEnd;
            node.count = count;
            this.nodes.Add(node);
        }

        /// <summary>
        /// An empty worker goes straight to Finished with no event; otherwise a Starting event is
        /// broadcast for this category.
        /// </summary>
        public void Ready()
        {
            if (this.nodes.Count == 0)
            {
                this.state = LoadingWorker.State.Finished;
                return;
            }

            Dev.Log.Normal("[DC] LoadingWorker Ready. " + category.ToString());
            Loading ev = Loading.Instance();
            ev.cat = category;
            ev.step = Loading.Step.Starting;
            ev.Execute();
        }

        public IEnumerable Load()
        {
            // Ingame and Lobby first yield a WaitForSeconds; its effect depends on how the caller
            // handles the yielded object.
            if (category == Loading.Cat.Ingame || category == Loading.Cat.Lobby)
            {
                yield return new WaitForSeconds(1.0f);
            }

            if (this.nodes.Count == 0)
            {
                this.state = LoadingWorker.State.Finished;
                yield break;
            }

            Dev.Log.Normal("[DC] LoadingWorker Start. " + category.ToString());
            this.state = LoadingWorker.State.Busy;
            foreach (var node in nodes)
            {
                // Nodes with no loader or nothing owed are skipped, including their onStart and
                // onEnd.
                if (null == node.loader || 0 == node.count)
                    continue;

                if (null != node.onStart)
                    node.onStart();

                while (true)
                {
                    int cnt = 0;
                    // A throwing loader is logged and counted as 0 for that call.
                    try
                    {
                        cnt = node.loader();
                    }
                    catch (Exception e)
                    {
                        Dev.Log.Error(e.ToString());
                    }

                    // Example: count 5 with returns 2, 2, 2 leaves 3, 1, then 0 (clamped from -1),
                    // ending after three calls. A return of 0 leaves count unchanged and is
                    // yielded as 0, which LoadingCon.PerformLoad treats as the end of this worker.
                    node.count = UnityEngine.Mathf.Max(node.count - cnt, 0);
                    this.curCount = UnityEngine.Mathf.Min(this.curCount + cnt, this.maxCount);
                    Dev.Log.Normal("[DC] LoadingWorker loading... " + category.ToString());
                    yield return cnt;
                    if (node.count == 0)
                        break;
                }

                if (null != node.onEnd)
                    node.onEnd();
            }

            // Online Lobby loads wait here until the FSM reaches IdleState. Each frame yields -1,
            // so callers see no progress, and a log line after each 10 s shows what is being
            // waited for.
            if (category == Loading.Cat.Lobby && GameStartingInfo.onlineMode && this.nodes.Count != 0)
            {
                var waitedSec = 0.0f;
                while (IFSM.current != FSM.IdleState.Inst)
                {
                    waitedSec += Time.deltaTime;
                    if (10.0f < waitedSec)
                    {
                        waitedSec = 0.0f;
                        Dev.Log.Normal("[DC] LoadingWorker waiting... FSM : " + this.category + " / current fsm is : " + IFSM.current);
                    }

                    yield return -1;
                }
            }

            // Same wait pattern until ABManager is no longer busy.
            if (null != ABManager.INST)
            {
                var waitedSec = 0.0f;
                while (ABManager.INST.isBusy)
                {
                    waitedSec += Time.deltaTime;
                    if (10.0f < waitedSec)
                    {
                        waitedSec = 0.0f;
                        Dev.Log.Normal("[DC] LoadingWorker waiting... ABManager : " + this.category + " : " + ABManager.INST.whyBusy);
                    }

                    yield return -1;
                }
            }

            // The state becomes Finished before the callbacks run. The final 0 is what stops
            // LoadingCon.PerformLoad's iteration.
            this.state = LoadingWorker.State.Finished;
            this.OnLoadFinished();
            yield return 0;
        }

        /// <summary>
        /// Every linker runs before any onComplete, and every Finished0 callback before any
        /// Finished1. Each call has its own try/catch, so a failing node does not stop the others.
        /// </summary>
        private void OnLoadFinished()
        {
            Dev.Log.Normal("[DC] LoadingWorker Completed. " + category.ToString());
            foreach(var node in this.nodes)
            {
                if (null != node.linker)
                {
                    try
                    {
                        node.linker();
                    }
                    catch (Exception e)
                    {
                        Dev.Log.Error(e.ToString());
                    }
                    
                }
            }

            foreach (var node in this.nodes)
            {
                if (null != node.onComplete)
                {
                    try
                    {
                        node.onComplete(Loading.Step.Finished0);
                    }
                    catch (Exception e)
                    {
                        Dev.Log.Error(e.ToString());
                    }
                    
                }
            }

            foreach (var node in this.nodes)
            {
                if (null != node.onComplete)
                {
                    try
                    {
                        node.onComplete(Loading.Step.Finished1);
                    }
                    catch (Exception e)
                    {
                        Dev.Log.Error(e.ToString());
                    }

                }
            }

            Loading ev = Loading.Instance();
            ev.cat = category;
            ev.step = Loading.Step.Finished0;
            ev.Execute();

            ev = Loading.Instance();
            ev.cat = category;
            ev.step = Loading.Step.Finished1;
            ev.Execute();

            // Delegates are dropped and the list cleared, so a later Load on this worker finds no
            // nodes and finishes at once.
            foreach (var node in this.nodes)
            {
                node.onComplete = null;
                node.loader = null;
                node.linker = null;
                node.onStart = null;
                node.onEnd = null;
                node.count = 0;
            }
            this.nodes.Clear();
        }
    }
}
