/*
 * Shows the player's message box as a grid of MessageNode rows, with a "count / 50" label and a
 * take-all button. The message list is requested from the server after the Finished0 loading step
 * and again after the tutorial ends. The panel opens on the lobby MessageOpen action and closes on
 * the mail ClosePanel action. While the panel is active, a MessageList content change grows the
 * node pool and refills it from the message bag. A successful ModifyMessageboxRes marks its
 * message as taken, broadcasts the change and hides that row. UpdateState recounts the untaken
 * messages and raises a bubble event that says whether any message is new.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALNEZO
{
    public class MessageUIManager : DCPanel, EventManager.IHandler
    {
        /// <summary>
        /// This is the figure shown after the slash; it does not limit how many nodes are created.
        /// </summary>
        const	int	maxCount	=	50;
        public	UILabel				messageCount;
        public	UIScrollView		scroll;
        public	UIGrid				grid;
        public	GameObject			nodePrefab;
        public	GameObject			takeAllButton;

        /// <summary>
        /// Pool of row nodes. Clear(false) resets the nodes and keeps them, while Clear(true)
        /// destroys them and empties the list.
        /// </summary>
        private List<MessageNode> messageNodes = new List<MessageNode>();
        /// <summary>
        /// Stops a second _Show before a _Close from adding a duplicate set of rows.
        /// </summary>
        private bool isOpen = false;

        protected override void _Awake()
        {
            Evaluation.ASSERT(messageCount);
            Evaluation.ASSERT(scroll);
            Evaluation.ASSERT(grid);
            Evaluation.ASSERT(nodePrefab);
            Evaluation.ASSERT(takeAllButton);

            SceneLoadCompleted.Register(this);
            LobbyButtonEvent.Register(this);
            MailButtonEvent.Register(this);
            ContentChanged.Register(this);
            ModifyMessageboxRes.Register(this);
            FinishTutorial.Register(this);

            UIEventListener.Get(takeAllButton).onClick += TakeAllMessage;

            // The prefab stays inactive as a template, and Create activates each copy.
            nodePrefab.SetActive(false);
        }

        protected override void _OnDestroy()
        {
            UIEventListener.Get(takeAllButton).onClick -= TakeAllMessage;

            SceneLoadCompleted.Unregister(this);
            LobbyButtonEvent.Unregister(this);
            MailButtonEvent.Unregister(this);
            ContentChanged.Unregister(this);
            ModifyMessageboxRes.Unregister(this);
            FinishTutorial.Unregister(this);

            scroll = null;
            grid = null;
            nodePrefab = null;
            takeAllButton = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            // The exact type is used for MailButtonEvent and ContentChanged, so a subclass of
            // those two does not match, unlike the "is" checks on the other events.
            System.Type type = iEvent.GetType();
            if (iEvent is SceneLoadCompleted) {
                SceneLoadCompleted realEvent = iEvent as SceneLoadCompleted;
                if (realEvent.step == Loading.Step.Finished0) {
                    MessageListReq();
                }
            }
            else if (iEvent is LobbyButtonEvent) {
                LobbyButtonEvent realEvent = iEvent as LobbyButtonEvent;
                if (realEvent.action == Define.LobbyAction.MessageOpen) {
                    PanelShow();
                }
            }
            else if (typeof(MailButtonEvent) == type) {
                MailButtonEvent realEvent = iEvent as MailButtonEvent;
                if(realEvent.action == Define.MessageAction.ClosePanel)
                    PanelClose();
            }
            else if (typeof(ContentChanged) == type) {
                ContentChanged realEvent = iEvent as ContentChanged;
                if (realEvent.contents != Define.Contents.MessageList)
                    return;

                // Rows are refilled only while the panel is active. UpdateState below still runs
                // either way, so the counter and bubble stay current.
                if (gameObject.activeSelf == true) {
                    RALNEZO.Content.Instance.Bag.Message bag = RALNEZO.Content.Instance.Bag.Message.Inst;
                    // The pool grows to the bag size and never shrinks. For example, 3 nodes and 5
                    // messages create 2 more nodes. Extra nodes are left in the reset state by
                    // Clear(false).
                    if (messageNodes.Count < bag.Count) {
                        int width = bag.Count - messageNodes.Count;
                        for(int i=0;i<width;i++) {
                            MessageNode node = Create();
                            messageNodes.Add(node);
                        }
                    }

                    Clear(false);
                    int currentIndex = 0;
                    // Unlike _Show, this fills a row for every message, including taken ones. The
                    // index stays in range because the pool now holds at least bag.Count nodes.
                    foreach(var Iter in bag) {
                        MessageNode node = messageNodes[currentIndex];
                        node.Open(Iter);
                        currentIndex++;
                    }
                    Reposition(false);
                }
                UpdateState();
            }
            else if (iEvent is ModifyMessageboxRes)
                OnPacket(iEvent as ModifyMessageboxRes);
            else if (iEvent is FinishTutorial)
                MessageListReq();
        }

        private void OnPacket(ModifyMessageboxRes packet)
        {
            // The trigger is the request that produced this response. If it is not a
            // ModifyMessageboxReq, nothing changes after the assert.
            ModifyMessageboxReq request = packet.trigger as ModifyMessageboxReq;
            Evaluation.ASSERT(null != request);
            if (packet.errorcode == 0 && null != request) {
                long targetGID = request.gid;
                RALNEZO.Content.Instance.Message content = RALNEZO.Content.Instance.Bag.Message.Inst.Get(targetGID);
                if (null != content) {
                    RALNEZO.Content.Instance.Message.Stock stock = content.stock;
                    // On error code 0, the message is marked taken locally and broadcast with the
                    // packet as trigger before the counter is refreshed.
                    stock.msgState = (long)Message.State.TAKED;
                    content.stock = stock;

                    Network.Proxy.NotifyContentChanged(Define.Contents.Message, content, packet);
                    UpdateState();
                    if (stock.msgState == (long)Message.State.TAKED) {
                        // The row is found by GID, hidden, and the grid is repositioned smoothly,
                        // which keeps the current scroll position.
                        MessageNode node = FindNode(targetGID);
                        if (null != node) {
                            node.gameObject.SetActive(false);
                            Reposition(true);
                        }
                    }
                }
            }
        }

        private void TakeAllMessage(GameObject go)
        {
            // Nodes with GID 0 are skipped. Each other node gets its own TakeItem call with its
            // own GameObject, one node at a time.
            foreach(var Iter in messageNodes) {
                if (Iter.GID != 0)
                    Iter.TakeItem(Iter.gameObject);
            }
        }

        /// <summary>
        /// Linear search by GID; returns null when no node holds that gid.
        /// </summary>
        private MessageNode FindNode(long gid)
        {
            foreach(var Iter in messageNodes) {
                if(gid == Iter.GID)
                    return Iter;
            }

            return null;
        }

        protected override void _Show()
        {
            // Builds one new row for each untaken message, then sorts the grid and resets the
            // scroll.
            if (isOpen)
                return;

            RALNEZO.Content.Instance.Bag.Message bag = RALNEZO.Content.Instance.Bag.Message.Inst;
            foreach(RALNEZO.Content.Instance.Message Iter in bag) {
                RALNEZO.Content.Instance.Message.Stock desc = Iter.stock;
                if (desc.msgState == (long)RALNEZO.Message.State.TAKED)
                    continue;

                MessageNode node = Create();
                node.Open(Iter);
                messageNodes.Add(node);
            }

            Reposition(false);
            UpdateState();

            isOpen = true;
        }

        protected override void _Close()
        {
            // Closing destroys every row, so the next show rebuilds from the bag as it is at that
            // point.
            Clear(true);
            isOpen = false;
        }

        private void MessageListReq()
        {
            RALNEZO.Network.Proxy.Send(ListMessageboxReq.Instance());
        }

        private void Clear(bool deleteNode)
        {
            foreach(var Iter in messageNodes) {
                Iter.Init();
                if(deleteNode)
                    UnityEngine.Object.Destroy(Iter.gameObject);
            }
            if(deleteNode)
                messageNodes.Clear();
        }

        private MessageNode Create()
        {
            // AddChild places the copy under the grid. Its collider is resized to one grid cell so
            // clicks match the row spacing.
            GameObject go = NGUITools.AddChild(grid.gameObject, nodePrefab);
            Evaluation.ASSERT(go);
            go.SetActive(true);

            BoxCollider boxCollider = go.GetComponent<BoxCollider>();
            Evaluation.ASSERT(boxCollider);
            Vector3 size = new Vector3(grid.cellWidth, grid.cellHeight);
            boxCollider.size = size;

            MessageNode node = go.GetComponent<MessageNode>();
            Evaluation.ASSERT(node);
            node.Init();
            return node;
        }

        private void Reposition(bool smooth)
        {
            grid.animateSmoothly = smooth;
            grid.sorted = true;
            // Rows are sorted with MessageNode.Sorter on every reposition. A non-smooth reposition
            // also moves the scroll view back to its start.
            grid.sortFun = MessageNode.Sorter;
            grid.Reposition();
            if (false == smooth)
                scroll.ResetPosition();
        }

        private void UpdateState()
        {
            RALNEZO.Content.Instance.Bag.Message bag = RALNEZO.Content.Instance.Bag.Message.Inst;
            int messageCnt = 0;
            // A null or empty bag shows "0 / 50" and returns without a bubble event, so the bubble
            // keeps its previous state.
            if (bag == null || bag.Count == 0) {
                messageCount.text = string.Format("{0} / {1}", messageCnt, maxCount);
                return;
            }
            bool new_message_visible = false;
            // NEW messages are also counted, because only TAKED ones are skipped. For example, 4
            // messages with one TAKED and one NEW show "3 / 50" and make the bubble visible.
            foreach (RALNEZO.Content.Instance.Message Iter in bag) {
                RALNEZO.Content.Instance.Message.Stock s = Iter.stock;
                if (s.msgState == (long)Message.State.NEW) {
                    new_message_visible = true;
                }
                RALNEZO.Content.Instance.Message.Stock state = Iter.stock;
                if (state.msgState == (long)RALNEZO.Message.State.TAKED)
                    continue;

                messageCnt++;
            }

            messageCount.text = string.Format("{0} / {1}", messageCnt, maxCount);

            BubblePopupAction bubbleEvent = BubblePopupAction.Instance();
            bubbleEvent.action = Define.LobbyAction.MessageUpdate;
            bubbleEvent.imageType = Define.BubbleImageType.New;
            bubbleEvent.imageVisible = new_message_visible;
            bubbleEvent.number = 0;
            bubbleEvent.numberVisible = false;
            bubbleEvent.Execute();
        }
    }
}
