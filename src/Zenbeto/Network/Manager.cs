/*
 * Runs a client request/response cycle over a WebSocketManager socket, driven from Unity's Update.
 * Outgoing packets arrive as SendPacketEvent and go into LoginRequestQueue or ContentRequestQueue.
 * Each frame ProcessRequest sends at most one of them and records its context in WaitingQueue, and
 * ProcessResponse handles at most one ResponseQueue entry, raising it again as RecvPacketEvent.
 * The handler for that event clears the matching waiting and content entries. TryConnect opens the
 * socket on a background thread and TryKeepConnection retries on a timer. A disconnect clears the
 * session and queues a synthetic DisConnect response, and _lockObj guards the socket and
 * connection state across threads.
 */
using RALNEZO;
using Log = RALNEZO.Dev.Log;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;


namespace Zenbeto.Network
{

    /// <summary>
    /// Reason for a failed connect or a disconnect, kept as LastConnectionError; Disconnect fills
    /// only reason and leaves exception null.
    /// </summary>
    public class ConnectionError
    {
        public enum Type : int
        {
            None,
            WebException,
            EmptyStream,
            InvalidStreamToken,
            UnknownSocketError,
            DisconnectedByServer,
            DisconnectedByClient,
            SocketManagerIsNull,
            TryConnectionTimeout,
            ResponseTimeout,
            PingTimeout,
            DisconnectionCommand,

            /// <summary>
            /// NotifyDisconnected skips its error log for this reason alone.
            /// </summary>
            ApplicationQuit
        }

        public Type reason;
        public Exception exception;
    }



    public class Manager : MonoSingletonUndyingPassive<Manager>, EventManager.IHandler
    {
        //-------------------------- 추가 변수들

        public const float responseTimeout = 3f;
        /// <summary>
        /// True for the span of SendPacket; ProcessRequest sends nothing while it holds.
        /// </summary>
        private bool isSendingPacket = false;

        public bool isProfiled = false;

        public bool isRetryMyInfoRequest = false;

        /// <summary>
        /// Together with sessionID it decides isLoggedIn; login responses set it and every
        /// disconnect resets it to 0.
        /// </summary>
        public long userNo = 0;

        private bool isDebugLog = false;
        //------------------------------------------------------------
        #region [variable node]


        private object _lockObj = new object();


        public int sessionID = Consts.invalidSessionID;

        /// <summary>
        /// Last value handed out by the Context getter, which advances it on every read.
        /// </summary>
        public int context = Consts.initContext;

        private ConnectionError lastConnectionError = null;
        private List<Thread> uselessThreads = new List<Thread>();
        /// <summary>
        /// Backing int for isCanceled, written through Interlocked; 0 reads as false and any other
        /// value as true.
        /// </summary>
        private volatile int _isCanceled = 0;

        public bool isUnregistered = false;

        

        public bool bLoginBlocked = false;

        public bool isDownloadComplete = false;
		
		public bool isWaitingPurchaseResponse = false;

        public bool isInvListReceived = false;

        public bool bCleanupPurchase = false;
        #endregion [variable node]

        //------------------------------------------------------------
        #region [network manager node]


        private WebSocketManager sockManager;

        public delegate void ConnectCallback(ConnectionError error);

        #endregion [network manager node]

        //------------------------------------------------------------
        #region [connection thread node]

        private string m_strServer = null;

        

        /// <summary>
        /// Reconnects read the address from BinaryProperty on each call instead of using the cached
        /// m_strServer.
        /// </summary>
        private string strServer { get { return BinaryProperty.gameServer; } }

        public bool isDummy = false;

        public bool isTryLogin = false;
        /// <summary>
        /// Carries the socket, address and callback onto the connection thread. ThreadProc blocks
        /// in socket.Open, passes the result to the callback on that same thread, then drops its
        /// references. onConnected treats a null result as success.
        /// </summary>
        private class ConnectThread
        {
            private ConnectCallback callback = null;

            private string strServer = null;

            private WebSocketManager socket;

            public ConnectThread(WebSocketManager _socket, ConnectCallback _callback, string _strServer)
            {
                callback = _callback;
                strServer = _strServer;
                socket = _socket;
            }

            public void ThreadProc()
            {
                ConnectionError error = socket.Open(strServer);

                if (callback != null)
                {
                    callback(error);
                }

                callback = null;
                strServer = null;

                socket = null;
            }
        }

        #endregion [connection thread node]


        private void NetDebug(object msg)
        {
            if (!isDebugLog) return;

            UnityEngine.Debug.LogWarning("[NET DEBUG] NetworkManager : " + msg);
        }	

		/// <summary>
		/// Backed by PlayerPrefs, so it outlives the session; each set also writes a fixed
		/// databaseVersion entry and saves at once.
		/// </summary>
		public string userID 
		{
			get { return PlayerPrefs.GetString("userid"); }
			set {
				PlayerPrefs.SetString("userid", value);
				PlayerPrefs.SetString("databaseVersion", "20140828");
				PlayerPrefs.Save();
			}
		}
		
        #region [public property node]

        public bool isCanceled
        {
            get { return (_isCanceled == 0) ? false : true; }
            set
            {
                Int32 val = (value == false) ? 0 : 1;
                Interlocked.Exchange(ref _isCanceled, val);
            }
        }

        public bool isConnected
        {
            get
            {
                bool ret = false;
                lock (_lockObj)
                {
                    ret = (sockManager == null) ? false : sockManager.isConnected;
                }

                return ret;
            }
        }

        /// <summary>
        /// True only while a socket exists but is not yet connected. It is false both when
        /// connected and when there is no socket, and the no-socket case is what lets
        /// TryKeepConnection start a new attempt.
        /// </summary>
        public bool tryingConnect
        {
            get
            {
                lock (_lockObj)
                {
                    if (sockManager == null)
                    {
                        return false;
                    }

                    if (sockManager.isConnected)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// ProcessRequest sends content requests only while this holds.
        /// </summary>
        public bool isLoggedIn
        {
            get
            {
                return (isConnected == true) && (sessionID != Consts.invalidSessionID && userNo != 0);
            }
        }

        /// <summary>
        /// Sums pending login and content requests, unanswered sends and unhandled responses; the
        /// busy indicator follows it.
        /// </summary>
        public bool isQueueEmpty
        {
            get
            {
                int request = ContentRequestQueue.Count + LoginRequestQueue.Count;
                int waiting = WaitingQueue.Count;
                int response = ResponseQueue.Count;
                int total = request + waiting + response;
                
                return 0 == total;
            }
        }

        public ConnectionError LastConnectionError
        {
            get
            {
                return lastConnectionError;
            }
        }

        #endregion [public property node]
        
        //------------------------------------------------------------
        #region [APRIORI Node]


        void OnEnable()
        {
            // OnEvent receives packet events only while the component is enabled.
            SendPacketEvent.Register(this);
            RecvPacketEvent.Register(this);
        }
        void OnDisable()
        {
            SendPacketEvent.Unregister(this);
            RecvPacketEvent.Unregister(this);
        }

        void OnDestroy()
        {            
            // CancelInvoke stops the repeating TryKeepConnection started through KeepConnection
            // before the socket is disposed.
            CancelInvoke();
            onDestroy();
        }

        private void onDestroy()
        {
            AbortUselessThreads();

            if (connectionThread != null)
            {
                connectionThread.Abort();
                connectionThread = null;
            }
            
            if (sockManager != null)
            {
                sockManager.Dispose();
                sockManager = null;
            }
        }


        #endregion [APRIORI Node]

        //------------------------------------------------------------
        #region [Process Connection Node]


        private void TryConnect(string strServer)
        {
            // Does nothing while a socket already exists, so overlapping calls make a single
            // attempt. A null address reuses the last one stored in m_strServer.
            lock (_lockObj)
            {
                if (sockManager == null)
                {
                    if (strServer != null)
                        m_strServer = strServer;

                    Log.Net("connecting to .. " + m_strServer);
                    sockManager = new WebSocketManager();
                    sockManager.OnReceive += onReceive;
                    sockManager.OnDisconnect += onDisconnected;

                    EvaluationNet.ASSERT(null == connectionThread, "NetworkManager.Connect");

                    WebSocketManager socket = sockManager;
                    ConnectThread thread = new ConnectThread(sockManager, delegate (ConnectionError error)
                    {
                        lock (_lockObj)
                        {
                            // A newer attempt owns sockManager; this result belongs to an old socket.
                            if (sockManager != null && sockManager != socket)
                                return;

                            // Trace: if Disconnect cleared sockManager while Open was running, the
                            // check above passes with null, and a successful result then reaches
                            // onConnected, which reports SocketManagerIsNull.
                            onConnected(error);
                        }
                    }, m_strServer);
                    connectionThread = new Thread(new ThreadStart(thread.ThreadProc));
                    if (connectionThread != null)
                    {
                        connectionThread.Start();
                    }
                }
            }            
        }

        /// <summary>
        /// Runs on the connection thread. Success marks the socket connected and clears
        /// lastConnectionError. A failure goes to onDisconnected, which disposes the socket so that
        /// a later TryKeepConnection tick can retry.
        /// </summary>
        private void onConnected(ConnectionError error)
        {
            if (error == null)
            {
                lock (_lockObj)
                {
                    if (sockManager == null)
                    {
                        Disconnect(ConnectionError.Type.SocketManagerIsNull);
                    }
                    else
                    {
                        sockManager.SetConnected();

                        Log.Net("[connected]");

                        lastConnectionError = null;

                        DestroyConnectionThread();
                    }
                }
            }
            else
            {
                onDisconnected(error);
            }
        }

        	
        
        /// <summary>
        /// Tears down the socket, the session and the waiting contexts, then queues a DisConnect
        /// response with the given reason. Unlike onDisconnected it leaves isCanceled unchanged.
        /// Queued login and content requests are kept.
        /// </summary>
        public void Disconnect(ConnectionError.Type reason)
        {            
            lock (_lockObj)
            {
                if (sockManager != null)
                {
                    sockManager.Dispose();
                    sockManager = null;
                }

                DestroyConnectionThread();

                sessionID = Consts.invalidSessionID;

                userNo = 0;

                WaitingQueue.Clear();

                                
                ConnectionError error = new ConnectionError();
                error.reason = reason;
                error.exception = null;

                NotifyDisconnected(error);
            }
        }

        /// <summary>
        /// Path for errors from the socket and for failed connects. It does the same teardown as
        /// Disconnect, but keeps the socket's own error object and sets isCanceled.
        /// </summary>
        private void onDisconnected(ConnectionError error)
        {
            lock (_lockObj)
            {
                if (sockManager != null)
                {
                    sockManager.Dispose();
                    sockManager = null;
                }

                isCanceled = true;

                sessionID = Consts.invalidSessionID;

                userNo = 0;

                WaitingQueue.Clear();

                DestroyConnectionThread();

                NotifyDisconnected(error);
            }
        }

        #endregion [Process Connection Node]

        //------------------------------------------------------------
        #region [Process Send/Recv Node]

        private void onReceive(JObject data)
        {            
			// Only queues the packet under its type field; all handling happens later in Update
			// through ProcessResponse.
			int type = (int)data["type"];

            ResponseQueue.Enqueue(type, data);

            NetDebug("onReceive : " + data.ToString());

        }

        /// <summary>
        /// Started as a coroutine by ProcessRequest. When contents has a type field it must equal
        /// type. If the connection is gone nothing is sent, and the context stays in WaitingQueue.
        /// </summary>
        IEnumerator SendPacket(int type, JObject contents, string key)
        {
            isSendingPacket = true;
            LastSendPacketTime = Time.realtimeSinceStartup;


            JObject data = contents;
            if (data.IsExist("type"))
            {
                int jsonType = (int)data["type"];
                EvaluationNet.ASSERT(type == jsonType, "[DC] packet type is not match. \"" + type +"\" vs \"" + jsonType + "\"");
            }

            if (isConnected)
            {
                lock (_lockObj)
                {
                    sockManager.Send(data);
                }
            }

            isSendingPacket = false;
            yield break;
        }

        #endregion [Process Send/Recv Node]


        //------------------------------------------------------------
        #region [Process Event Node]

        private void NotifyDisconnected(ConnectionError error)
        {
			// A null error is logged as None and still stored as null in lastConnectionError.
			ConnectionError.Type errorType = ConnectionError.Type.None;
			if (error != null)
			{
				errorType = error.reason;
			}
			
			if (errorType != ConnectionError.Type.ApplicationQuit)
			{
				Log.NetError("NetworkManager.NotifyDisconnected : " + errorType);
			}
            JObject response = new JObject();
            // The synthetic response has errorcode 0 and takes a fresh context, so ProcessResponse
            // handles it like any successful packet and raises RecvPacketEvent with type
            // DisConnect.
            response.Add("type", Consts.PacketID.DisConnect);
            response.Add("msg", string.Empty);
            response.Add("errorcode", 0);
            response.Add("context", this.Context);

            lastConnectionError = error;

            ResponseQueue.Enqueue(Consts.PacketID.DisConnect, response);
        }

        #endregion [Process Event Node]



        //------------------------------------------------------------
        #region [Thread Util Node]

        private void DestroyConnectionThread()
        {
            // Only drops the reference to the thread, which lets the assertion in TryConnect pass
            // on the next attempt; it does not stop the thread.
            NetDebug("DestroyConnectionThread 1");
            if (connectionThread == null)
            {
                NetDebug("DestroyConnectionThread 2");
                return;
            }            
            connectionThread = null;
            NetDebug("DestroyConnectionThread 3");
        }

        private void AbortUselessThreads()
        {
            if (uselessThreads == null || uselessThreads.Count == 0)
                return;

            uselessThreads.Clear();
        }
        #endregion [Thread Util Node]

        #region [Runtime Node]
        private System.Threading.Thread connectionThread;

        private Nullable<bool> _keepConnection = null;
        /// <summary>
        /// Setting true starts TryKeepConnection at once and then every 5 seconds. The first
        /// assignment away from null does the same even when the value is false, while a later
        /// change from true to false cancels it. Examples: null to false starts the timer, true to
        /// false stops it, and assigning the current value does nothing.
        /// </summary>
        public Nullable<bool> KeepConnection
        {
            get { return _keepConnection; }
            set
            {
                bool beNull = false;
                if (!_keepConnection.HasValue)
                {
                    beNull = true;
                }

                if (_keepConnection == value)
                    return;

                _keepConnection = value;

                if (true == _keepConnection || beNull)
                {
                    InvokeRepeating("TryKeepConnection", 0f, 5f);
                }
                else
                {
                    CancelInvoke("TryKeepConnection");
                }
            }
        }

        /// <summary>
        /// Every read advances the counter, so read it once per packet. The remainder wraps at
        /// int.MaxValue: from int.MaxValue - 1 the increment gives int.MaxValue, which becomes 0.
        /// </summary>
        public int Context
        {
            get
            {
                context = (++context) % int.MaxValue;
                return context;
            }
        }

        
        private bool wasBusy = false;

        /// <summary>
        /// Holds _lockObj for the whole step, so connection-thread callbacks wait until it ends.
        /// Responses run before requests, so a login response handled in this frame already counts
        /// for isLoggedIn when ProcessRequest checks it.
        /// </summary>
        void Update()
        {
            lock (_lockObj)
            {
                ProcessResponse();

                ProcessRequest();

                UpdateNetIndicator();
            }
        }

        /// <summary>
        /// Raises WaitNetwork only when the busy state changes, not on every frame.
        /// </summary>
        private void UpdateNetIndicator()
        {
            bool busy = !isQueueEmpty;
            if (wasBusy != busy)
            {
                Log.Net("Network Busy ========================================= " + busy);
                WaitNetwork waitNetwork = WaitNetwork.Instance();
                waitNetwork.waiting = busy;
                waitNetwork.Execute();
                wasBusy = busy;
            }
        }

        /// <summary>
        /// Compares exact runtime types, so subclasses of either event are ignored.
        /// </summary>
        public void OnEvent(IEvent iEvent)
        {
            Type type = iEvent.GetType();
            
            if (type == typeof(SendPacketEvent))
            {
                ProcessSendEvent(iEvent as SendPacketEvent);
            }
            else if (type == typeof(RecvPacketEvent))
            {
                ProcessRecvEvent(iEvent as RecvPacketEvent);
            }
        }

        /// <summary>
        /// Timer tick from KeepConnection. When the manager is not connected and no attempt is in
        /// flight, it starts a connection to the address from BinaryProperty.
        /// </summary>
        private void TryKeepConnection()
        {
            AbortUselessThreads();

            lock (_lockObj)
            {
                if (!isConnected)
                {
                    if (tryingConnect)
                    {
                        Log.Net("wait for connecting ! ");                        
                    }
                    else
                    {
                        Log.Net("try reconnect ! ");
                        TryConnect(strServer);
                    }
                }
            }
        }

        /// <summary>
        /// Types 101 through 115 go to the login queue, which is sent even before login and has no
        /// trigger. All other types wait in the content queue until isLoggedIn holds.
        /// </summary>
        private void ProcessSendEvent(SendPacketEvent evt)
        {
            if (101 <= evt.type && evt.type < 116)
            {
                LoginRequestQueue.Enqueue(evt.type, evt.json);
            }
            else
            {
                ContentRequestQueue.AddLast(evt.type, evt.json, evt.trigger);
            }
        }

        /// <summary>
        /// Pairs a response with its request by context. It removes the WaitingQueue entry when one
        /// exists, which also resets the wait timer. It also removes the content request unless
        /// errorcode is -18, in which case the request stays in the content queue.
        /// </summary>
        private void ProcessRecvEvent(RecvPacketEvent evt)
        {
            long context = (long)evt.json["context"];
            if (WaitingQueue.IsExist(context))
            {
                Log.Net(string.Format("Packet pair Matched : context : " + context));
                WaitingQueue.Remove(context);
            }

            long errorCode = (long)evt.json["errorcode"];

            if(errorCode == -18)
            {

            }
            else
			{
				ContentRequestQueue.Remove(context);
			}
        }

        /// <summary>
        /// Handles one response per frame. A successful login stores the session and user number
        /// and restamps queued content requests. A register response stores userID, and the Ucube
        /// login response does both.
        /// </summary>
        private void ProcessResponse()
        {
            if (ResponseQueue.Count == 0)
                return;

            NetworkMessage message = ResponseQueue.Dequeue();

            if ((int)message.jsondata["errorcode"] == 0)
            {
                if (message.type == Consts.PacketID.LoginRes)
                {
                    sessionID = (int)message.jsondata["sessionid"];
                    userNo = (long)message.jsondata["UserNo"];

                    
					
                    ContentRequestQueue.UpdateOnLogedIn();
                }
                else if (message.type == Consts.PacketID.RegisterRes)
                {
                    userID = (string)message.jsondata["userid"];
                }

                if (message.type == Consts.PacketID.UcubeLoginRes)
                {
                    sessionID = (int)message.jsondata["sessionid"];
                    userNo = (long)message.jsondata["UserNo"];
                    userID = (string)message.jsondata["userid"];

					
                    ContentRequestQueue.UpdateOnLogedIn();
                }
            }            

            long context = (long)message.jsondata["context"];
            RecvPacketEvent evt = RecvPacketEvent.Instance();
            evt.type = message.type;
            evt.json = message.jsondata;
            // The trigger is looked up before the event is raised, while the content request is
            // still queued; ProcessRecvEvent removes that request.
            evt.trigger = ContentRequestQueue.FindTrigger(context);
            evt.Execute();
        }

        /// <summary>
        /// Sends at most one packet per frame and none while any response is outstanding, so
        /// requests go strictly one at a time. Login requests take priority over content requests.
        /// </summary>
        private void ProcessRequest()
        {
            if (!isConnected)
                return;

            if (isSendingPacket)
                return;

            if (WaitingQueue.Count > 0)
            {          
                // After any Remove, waitingStarted is float.MaxValue, which makes this value
                // negative, so the timeout counts only from the latest Add.
                float timeout = (Time.realtimeSinceStartup - WaitingQueue.waitingStarted);

                if (BinaryProperty.responseTimeout < timeout)
                {
                    foreach (var pair in WaitingQueue.contexts)
                    {
                        Log.Error("Response packet is not comming - context : " + pair.Key + "  data : " + pair.Value);
                    }

                    Disconnect(ConnectionError.Type.ResponseTimeout);
                }
                return;
            }

            NetworkMessage toSend = null;
            if (LoginRequestQueue.Count > 0)
            {
                toSend = LoginRequestQueue.Dequeue();
            }
            else if (ContentRequestQueue.Count > 0 && isLoggedIn)
            {
                // GetFirst leaves the request in the queue, and it is removed only when its
                // response arrives. If a disconnect clears WaitingQueue first, the same request is
                // sent again after reconnecting.
                toSend = ContentRequestQueue.GetFirst();
            }

            if (toSend == null)
                return;

            long context = (long)toSend.jsondata["context"];
            // Chat requests expect no paired response: they leave the content queue at once and
            // WaitingQueue never tracks them.
            if (toSend.type == Consts.PacketID.ChatReq)
            {
                ContentRequestQueue.Remove(context);
            }
            else
            {
                WaitingQueue.Add(context, toSend.jsondata.ToString());
                UpdateNetIndicator();
            }

            StartCoroutine(SendPacket(toSend.type, toSend.jsondata, null));
        }
        public static float LastSendPacketTime = 0;

        /// <summary>
        /// The quit reason makes NotifyDisconnected skip its error log.
        /// </summary>
        void OnApplicationQuit()
        {
            Disconnect(ConnectionError.Type.ApplicationQuit);
        }

        void OnApplicationPause(bool pause)
		{
        }

        #endregion [Runtime Node]
    }
}




public class NetworkMessage
{
    public int type;
    public JObject jsondata;
    public IEvent trigger;

    public NetworkMessage(int n, JObject json, IEvent _trigger)
    {
        type = n;
        jsondata = json;
        trigger = _trigger;
    }
}


/// <summary>
/// The only queue here that takes a lock, covering Enqueue and the Dequeue itself; Dequeue returns
/// null when empty.
/// </summary>
public static class ResponseQueue
{
    private static UnityEngine.Object thisLock = new UnityEngine.Object();
    public static Queue<NetworkMessage> Messages = new Queue<NetworkMessage>();

    public static void Enqueue(int type, JObject json)
    {
        lock (thisLock)
        {
            Messages.Enqueue(new NetworkMessage(type, json, null));
        }
    }

    public static NetworkMessage Dequeue()
    {
        if (Count > 0)
        {
            lock (thisLock)
            {
                NetworkMessage message = Messages.Dequeue();

				

                return message;
            }
        }
        return null;
    }

    public static int Count
    {
        get { return Messages.Count; }
    }
}

/// <summary>
/// Maps each sent context to its packet text. waitingStarted holds the time of the latest Add and
/// becomes float.MaxValue after any Remove, even of an absent context; Clear leaves it as it is. A
/// duplicate context makes Add throw, as Dictionary.Add does.
/// </summary>
public static class WaitingQueue
{
	public static float waitingStarted = float.MaxValue;
    public static Dictionary<long, string> contexts = new Dictionary<long, string>();

    public static bool IsExist(long context)
    {
        return contexts.ContainsKey(context);
    }

    public static int Count
    {
        get { return contexts.Count; }
    }

    public static void Add(long contenxt, string data)
    {
		waitingStarted = Time.realtimeSinceStartup;
        contexts.Add(contenxt, data);
    }

    public static void Remove(long context)
    {
        waitingStarted = float.MaxValue;
        if (IsExist(context) == false)
            return;

        contexts.Remove(context);
    }

    public static void Clear()
    {
        contexts.Clear();
    }
}
/// <summary>
/// Keys mirrors Messages type by type so that HasType can search without touching the messages;
/// Enqueue and Dequeue move both together. Each packet must already carry a context.
/// </summary>
public static class LoginRequestQueue
{
    public static Queue<NetworkMessage> Messages = new Queue<NetworkMessage>();
    public static Queue<int> Keys = new Queue<int>();

    public static void Clear()
    {
        Log.Net("LoginRequestQueue CLEAR");

        Messages.Clear();
        Keys.Clear();
    }

    public static void Enqueue(int type, JObject json)
    {
        Evaluation.ASSERT(json.IsExist("context"));
        Messages.Enqueue(new NetworkMessage(type, json, null));
        Keys.Enqueue(type);
    }

    public static NetworkMessage Dequeue()
    {
        if (Count > 0)
        {
            NetworkMessage message = Messages.Dequeue();
            Keys.Dequeue();
            return message;
        }
        return null;
    }

    public static bool HasType(int type)
    {
        return Keys.Contains(type);
    }

    public static int Count
    {
        get { return Messages.Count; }
    }
}

/// <summary>
/// A list rather than a queue, so entries can be found and removed by context in any order; Remove
/// drops only the first match.
/// </summary>
public static class ContentRequestQueue
{
    public static List<NetworkMessage> Messages = new List<NetworkMessage>();
    
    public static void Clear()
    {
        Log.Net("ContentRequestQueue CLEAR");

        Messages.Clear();
    }

    public static void AddLast(int type, JObject json, IEvent trigger)
    {
        Evaluation.ASSERT(json.IsExist("context"));
        Messages.Add(new NetworkMessage(type, json, trigger));
    }

    public static NetworkMessage GetFirst()
    {
        if (Messages.Count == 0)
            return null;

        return Messages[0];
    }

    public static IEvent FindTrigger(long context)
    {
        if (Count == 0)
            return null;

        for (int i = 0; i < Messages.Count; ++i)
        {
            if ((long)Messages[i].jsondata["context"] == context)
            {
                return Messages[i].trigger;
            }
        }
        return null;
    }

    public static void Remove(long context)
    {
        if (Count == 0)
            return;

        for (int i = 0; i < Messages.Count; ++i)
        {                
            if ((long)Messages[i].jsondata["context"] == context)
            {
                Messages.RemoveAt(i);
                break;
            }
        }                       
    }

    /// <summary>
    /// Called after login so that queued requests carry the new session. Each entry takes a new
    /// context from Manager.Context, using up one value per entry.
    /// </summary>
    public static void UpdateOnLogedIn()
    {
        if (Count == 0)
            return;

        for(int i = 0 ; i < Messages.Count ; i++)
        {                
            Messages[i].jsondata["sessionid"] = Zenbeto.Network.Manager.INST.sessionID;
            Messages[i].jsondata["context"] = Zenbeto.Network.Manager.INST.Context;
        }
    }

    public static int Count
    {
        get { return Messages.Count; }
    }
}
