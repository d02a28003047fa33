/*
 * Relays packets between the game code and Zenbeto.Network.Manager. Awake creates every Receiver
 * singleton and the network manager, and Start subscribes to RecvPacketEvent. Each received packet
 * is logged with running byte totals and deserialized by reflection into the packet class
 * registered for its type number. It is then checked for an error code and executed as an event
 * for handlers registered on that class. Send turns an outgoing event into JSON, adds the context,
 * session and user IDs, and passes it on as a SendPacketEvent. NotifyContentChanged is the shared
 * way receivers announce state changes.
 */
using System.Text;
using System.Reflection;
using UnityEngine;
using Newtonsoft.Json.Linq;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Flyweight;
using System;

namespace RALNEZO
{
    namespace Network
    {
        public class Proxy : MonoSingletonUndyingPassive<Proxy>, EventManager.IHandler
        {
            //for debug
            public class DisconnectionReason
            {
                /// <summary>
                /// These hold the type and errorcode of the most recent failed response;
                /// CheckAndShowError sets them.
                /// </summary>
                public static int lastPacketErrorCode;
                public static int lastPacketType = 0;
            }

            /// <summary>
            /// These are running totals of UTF-8 bytes sent and received, and they are used only in
            /// log lines.
            /// </summary>
            static long sendAmount = 0;
            static long recvAmount;

            public Proxy() { }

            //--------------------------------------------------
            // global
            //--------------------------------------------------
            public static void NotifyContentChanged(Define.Contents contentType, IContent iContent, IEvent triggerPacket)
            {
                // ContentChanged.Instance() supplies the event object; its three fields are filled
                // in before Execute.
                ContentChanged evt = ContentChanged.Instance();
                evt.contents = contentType;
                evt.iContent = iContent;
                evt.triggerPacket = triggerPacket;
                evt.Execute();
            }

            //--------------------------------------------------
            // initialize
            //--------------------------------------------------
            void Awake()
            {
                // The receivers are created here, in Awake, so they exist before Start subscribes
                // to incoming packets. Each receiver registers its own response types in its own
                // Start.
                Receiver.Account.CREATE();
                Receiver.Character.CREATE();
                Receiver.Gacha.CREATE();
                Receiver.Friend.CREATE();
                Receiver.Stranger.CREATE();
                Receiver.Etc.CREATE();
                Receiver.Item.CREATE();
                Receiver.Quest.CREATE();
                Receiver.Rank.CREATE();
                Receiver.Stage.CREATE();
                Receiver.Vehicle.CREATE();
                Receiver.Message.CREATE();
                Receiver.Mission.CREATE();
                Zenbeto.Network.Manager.CREATE();
                Dev.Log.Warning("using New Type GameState #1");
            }

            void Start()
            {
                // Received packets reach OnEvent only after this subscription.
                RecvPacketEvent.Register(this);
            }

            void OnDestroy()
            {
                RecvPacketEvent.Unregister(this);
            }

            //--------------------------------------------------
            // handler
            //--------------------------------------------------
            public void OnEvent(IEvent iEvent)
            {
                Type iEvtType = iEvent.GetType();
                if (iEvtType == typeof(RecvPacketEvent))
                {
                    RecvPacketEvent evt = iEvent as RecvPacketEvent;

                    // A type equal to ListenFailed marks a failed connection rather than a real
                    // packet. It may switch the FSM to Disconnected and always returns before
                    // deserializing.
                    if (evt.type == (int)RALNEZO.Default.Network.Error.Client.ListenFailed)
                    {
                        if (evt.type != (int)Define.PacketType.USER_LOGOUT_REQ 
                            && evt.type != (int)Define.PacketType.PONG_REQ)
                        {
                            IFSM.ChangeTo(RALNEZO.FSM.Disconnected.Inst);
                        }
                        return;
                    }

                    // The packet type number is mapped to its C# class through the PacketSchema
                    // pool.
                    Type type = Network.PacketSchema.Pool.Inst.GetType(evt.type);
                    string jsonstr = evt.json.ToString();
                    {
                        // Only the UTF-8 byte count of the JSON text is added to the received
                        // total.
                        recvAmount += Encoding.UTF8.GetByteCount(jsonstr);
                        Dev.Log.Net("Proxy : Receive - [" + type + "] ( up:" + longEx.KB(sendAmount) + "KB dn:" + longEx.KB(recvAmount) + "KB) trigger (" + evt.trigger +")\n" + jsonstr);
                    }

                    // Deserialize2 is generic, and MakeGenericMethod binds it to the runtime
                    // class, so one code path serves every response type. The result must
                    // implement IEvent, or the cast throws.
                    MethodInfo createMethod = typeof(JsonWrapper).GetMethod("Deserialize2");
                    MethodInfo generic = createMethod.MakeGenericMethod(type);
                    IEvent recvEvent = (IEvent)generic.Invoke(null, new object[] { evt.json.ToString() });
                    // The trigger is copied onto the new event, so handlers can see which request
                    // caused this response.
                    recvEvent.trigger = evt.trigger;
                    Evaluation.ASSERT(recvEvent);

                    // The error check runs before Execute, so any dialog or userid swap happens
                    // first. Receivers still get failed responses and check errorcode themselves.
                    CheckAndShowError(evt.json);

                    recvEvent.Execute();
                }
            }


            //--------------------------------------------------
            // Send
            //--------------------------------------------------
            public static void Send(IEvent iEvent)
            {
                // If there is no network manager, the event is dropped with a warning; otherwise
                // it is passed to the singleton's instance send.
                Zenbeto.Network.Manager network = Zenbeto.Network.Manager.INST;
                if(null == network)
                {
                    Dev.Log.Warning("[DC] 네트워크가 비활성화 상태입니다.");
                    return;
                }

                MonoSingletonUndyingPassive<Proxy>.INST.send(iEvent);
            }

            void send(IEvent iEvent)
            {
                var network = Zenbeto.Network.Manager.INST;


                // The event is serialized and then parsed back into a JObject so that extra fields
                // can be added before sending.
                string jsonstr = JsonWrapper.Serialize(iEvent, false);

                JObject json = JObject.Parse(jsonstr);
                json["context"] = network.Context;
                
                // FenveviaLoginReq goes out without a session or user ID. Every other request
                // carries sessionid when it is not the invalid marker and userid when it is not
                // empty.
                if(false == (iEvent is FenveviaLoginReq))
                {
                    if (Consts.invalidSessionID != network.sessionID)
                        json["sessionid"] = network.sessionID;

                    if (string.Empty != network.userID)
                        json["userid"] = network.userID;

                    Evaluation.ASSERT(0 != network.sessionID);
                }

                SendPacketEvent evt = SendPacketEvent.Instance();
                evt.json = json;
                // The packet type is read back from the serialized JSON, so every sent event must
                // serialize an integer "type" field.
                evt.type = (int)json["type"];
                evt.trigger = iEvent;
                    

                {
                    string jsonstr2 = json.ToString();
                    // The byte count is taken from the final JSON, so it includes the added
                    // context and IDs.
                    sendAmount += Encoding.UTF8.GetByteCount(jsonstr2);
                    Dev.Log.Net("Proxy : Send - [" + iEvent + "] ( up:" + longEx.KB(sendAmount) + "KB dn:" + longEx.KB(recvAmount) + "KB)" + jsonstr2);                
                }

                evt.Execute();
            }

            //--------------------------------------------------
            // for Debug
            //--------------------------------------------------
            void CheckAndShowError(JObject jsonData)
            {
                // The errorcode field must be present and numeric; 0 returns at once, and nothing
                // is recorded.
                int error = (int)jsonData["errorcode"];

                if (0 == error) return;

                DisconnectionReason.lastPacketType = (int)jsonData["type"];
                DisconnectionReason.lastPacketErrorCode = error;

                Dev.Log.NetError(string.Format("Response is Failed - {0}", jsonData.ToString()));

                PacketError err = null;
                // Get never fails: a code missing from the pool falls back to the -1 entry, or to
                // a placeholder, so err is never null.
                PacketError.POOL.Get(error, out err);

                // On UserNotExist, the current userID and the one saved under "userid.old" are
                // swapped, so a second occurrence swaps them back.
                if (Consts.ErrorCode.UserNotExist == error)
                {
                    string temp = PlayerPrefs.GetString("userid.old");
                    string current = Zenbeto.Network.Manager.INST.userID;

                    Zenbeto.Network.Manager.INST.userID = temp;
                    PlayerPrefs.SetString("userid.old", current);
                }
                else if (-16 < error)
                {
                    // Any code greater than -16, apart from 0 and UserNotExist, opens a dialog
                    // whose button calls Utility.Quit. For example, -3 or 5 ends up here, while
                    // -16 and lower go to the branch below.
                    MessageBox.Open("NetError",
                        string.Format("{0} : {1} \nApp will be quit.", err.Desc, err.IDNum),
                        "Quit",
                        new System.Action(Utility.Quit),
                        MessageBox.Type.Message);
                }
                else
                {
                    // Codes of -16 and below never quit. -18 shows nothing, and every other code
                    // shows a plain message with the description and its ID.
                    if (-18 == error)
                    {
                        // 데이터 서버 오류로 이미 메시지를 표시했으므로 안띄운다.
                    }
                    else
                    {
                        MessageBox.Open("NetError", string.Format("{0} : {1}", err.Desc, err.IDNum), MessageBox.Type.Message);
                    }
                }

            }
        }
    }
}
