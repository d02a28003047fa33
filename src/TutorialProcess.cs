/*
 * Tracks the current tutorial step, whether the sequence has finished, and a keyed store of string
 * lists, and keeps them in step with the server. Load takes the step ID from PlayerPrefs and then
 * requests the saved ID and data. The GetDataRes replies arrive through OnEvent and either move to
 * the server's step or fill the data store; only the data reply sets isLoad. CheckPoint advances
 * one step and saves the ID locally and to the server at checkpoint steps and at the last step.
 * Add can resend the whole store in a "key:v1,v2,;" text form that ResPacket parses back.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Define = RALNEZO.Define;
using Vehicle = RALNEZO.Content.Instance.Vehicle;
using Proxy = RALNEZO.Network.Proxy;

namespace RALNEZO
{
	using Network;
	using Content.Instance;

    public class TutorialProcess : Singleton<TutorialProcess>, EventManager.IHandler
    {
		#region struct
		/// <summary>
		/// All flags are reset to false by Load; the receiver reads DontIngameOver to turn running
		/// out of fuel into a checkpoint pass.
		/// </summary>
		public struct IgnoreNextTutorial
        {
            public bool BuyFirstCar;
            public bool BuyFirstCharacter;
            public bool SelectFirstCar;
            public bool SelectFisrtCharacter;
            public bool ReceiveRewardParts;
            public bool ReceiveRewardCar;
            public bool EquipParts;
            public bool SynthsisCar;
            public bool DontIngameOver;

            public void Init()
            {
                BuyFirstCar = false;
                BuyFirstCharacter = false;
                SelectFirstCar = false;
                SelectFisrtCharacter = false;
                ReceiveRewardParts = false;
                ReceiveRewardCar = false;
                EquipParts = false;
                SynthsisCar = false;
                DontIngameOver = false;
            }
        }
		#endregion

		#region Field
		private Content.Flyweight.Tutorial curTutorial = null;
        private string curID = string.Empty;
        private bool isFinished = false;
        private bool isLoad = false;
        /// <summary>
        /// Each key maps to its values in insertion order; Add appends and never removes
        /// duplicates.
        /// </summary>
        private Dictionary<string, List<string>> dataDic = new Dictionary<string, List<string>>();
        /// <summary>
        /// Set true by TutorialManager when a step starts; after that, a differing server ID no
        /// longer replaces the local step.
        /// </summary>
        public bool isProcessing = false;
        public IgnoreNextTutorial ignore = new IgnoreNextTutorial();
		#endregion

		#region Properties
		public string ID
        {
            get { return curID; }
        }   // end property

        public Content.Flyweight.Tutorial CurrentTutorial
        {
            get { return curTutorial; }
        }   // end property

        public bool IsFinish
        {
            get { return this.isFinished; }
        }   // end property

        public bool IsLoad
        {
            get { return this.isLoad; }
        }   // end mehtod

        public Vehicle AccountVehicle
        {
            get;
            set;
        }   // end property
		#endregion

		#region Constructor
		/// <summary>
		/// Subscribes when the singleton is built, before Load sends any request.
		/// </summary>
		public TutorialProcess()
        {
            GetDataRes.Register(this);
        }   // end constructor
        #endregion

        /// <summary>
        /// A differing server ID replaces the local step only while no step is running. Either way,
        /// if the current step has no next step, the sequence is marked finished and the ID
        /// cleared, so reaching the last step counts as done.
        /// </summary>
        public void CompareToServer(string id)
        {
            Dev.Log.Warning("Receive ID : " + id);
            Dev.Log.Warning("Local ID : " + ID);

            if (false == CompareToID(id))
            {
                if (this.isProcessing) return;
                Set(id);
            }   // end if

            if (null == this.curTutorial) return;
            if (null == this.curTutorial.next)
            {
                this.isFinished = true;
                this.curTutorial = null;
                this.curID = string.Empty;
            }   // end if
        }	// end method

        public void Set(string id)
        {
            Content.Flyweight.Tutorial tutorial = null;

            // An empty ID starts at the first step; an ID the pool does not hold is logged, and
            // the current step is kept.
            if (string.IsNullOrEmpty(id))
            {
                this.curTutorial = Content.Flyweight.Tutorial.POOL.GetFirst();
                this.curID = this.curTutorial.ID;
                return;
            }   // end if

            if (false == Content.Flyweight.Tutorial.POOL.Get(id, out tutorial))
            {
                Dev.Log.Normal("Saved tutorial ID in server : " + id);
                return;
            }   // end if

            this.curID = id;
            this.curTutorial = tutorial;
        }   // end method

        public void CheckPoint()
		{
            Content.Flyweight.Tutorial tutorial = this.curTutorial;
            // At the last step the sequence is marked finished but curID keeps that step's ID, so
            // that ID is what gets saved; e.g. finishing step Z saves Z.
            if (null == tutorial.next)
            {
                this.isFinished = true;
                this.curTutorial = null;
                this.curID = tutorial.ID;
                Save(this.curID);
                Dev.Log.Warning("Local&Server SaveID : " + this.curID);
            }
            else
            {
                this.curTutorial = tutorial.next;
                this.curID = this.curTutorial.ID;

                // A checkpoint step saves the new current step, so resuming starts at it; e.g.
                // from A(checkpoint) to B, B is saved.
                if (tutorial.isCheckPoint)
                {
                    string checkPoint = this.curID;
                    if (null != tutorial.next)
                        checkPoint = tutorial.next.ID;
                    // Save skips empty IDs and sends the current ID to the server, which here
                    // equals checkPoint.
                    Save(checkPoint);
                    Dev.Log.Warning("Local&Server SaveID : " + checkPoint);
                }   // end if
            }   // end if~else
        }   // end method

        public bool CompareToID(string id)
        {
            // String.CompareTo is culture-sensitive; a null argument never matches, because any
            // string sorts after null.
            return (0 == this.curID.CompareTo(id)) ? true : false;
        }   // end method

        /// <summary>
        /// 튜토리얼 데이터 로드.
        /// </summary>
        public void Load()
        {
            // isLoad turns true only when the TutorialData reply arrives, so a call made before
            // then reads PlayerPrefs and sends both requests again.
            if (this.isLoad) return;

            this.curID = PlayerPrefs.GetString("TutorialID");

            if (string.IsNullOrEmpty(this.curID))
            {
                this.curTutorial = Content.Flyweight.Tutorial.POOL.GetFirst();
                this.curID = this.curTutorial.ID;
            }
            else
            {
                Content.Flyweight.Tutorial.POOL.Get(this.curID, out this.curTutorial);
            }

            ignore.Init();

            // The two replies are told apart by datatag in ResPacket and handled independently.
            ReqLoadID();
            ReqLoadData();
        }   // end method

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GetDataRes)
            {
                ResPacket(iEvent as GetDataRes);
            }   // end if
        }   // end method

        private void Save(string ID)
        {
            // Null or empty IDs are neither stored nor sent.
            if (null == ID || string.Empty == ID) return;

            PlayerPrefs.SetString("TutorialID", ID);

            ReqSaveID();
        }   // end method

        public void Add(string key, string data, bool saveServer)
        {
            List<string> valueList = null;
            if (false == dataDic.TryGetValue(key, out valueList))
            {
                valueList = new List<string>();
                dataDic.Add(key, valueList);
            }   // end if

            valueList.Add(data);

            // The whole store is serialized on every save, not just the added key: e.g. {A:[x,y],
            // B:[z]} becomes "A:x,y,;B:z,;", with each value followed by a comma and each key's
            // entry by a semicolon, in dictionary enumeration order.
            if (saveServer)
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, List<string>> kvPair in dataDic)
                {
                    StringBuilder inner = new StringBuilder();
                    foreach (string elem in kvPair.Value)
                    {
                        inner.AppendFormat("{0},", elem);
                    }   // end foreach
                    sb.AppendFormat("{0}:{1};", kvPair.Key, inner);
                }   // end foreach

                ReqSaveData(sb.ToString());

                Dev.Log.Warning("TutorialData Server Save... Current Tutorial : " + this.curID);
            }   // end if   
        }   // end method

        public bool Remove(string key)
        {
            if (false == dataDic.ContainsKey(key)) return false;

            dataDic.Remove(key);
            return true;
        }   // end method

        public bool Get(string key, out List<string> valueList)
        {
            valueList = null;
            return dataDic.TryGetValue(key, out valueList);
        }   // end method

        private void ReqLoadID()
        {
            if (this.IsFinish) return;

            GetDataReq packet = GetDataReq.Instance();
            packet.datatag = "TutorialID";

            Proxy.Send(packet);
        }   // end method

        private void ReqSaveID()
        {
            SetDataReq packet = SetDataReq.Instance();
            packet.datatag = "TutorialID";
            // This sends the current ID rather than a parameter; Save's callers set curID to the
            // saved value first.
            packet.datavalue = ID;

            Proxy.Send(packet);
        }   // end method

        private void ReqLoadData()
        {
            GetDataReq packet = GetDataReq.Instance();
            packet.datatag = "TutorialData";

            Proxy.Send(packet);
        }   // end method

        private void ReqSaveData(string data)
        {
            SetDataReq packet = SetDataReq.Instance();
            packet.datatag = "TutorialData";
            packet.datavalue = data;

            Proxy.Send(packet);
        }   // end method

        private void ResPacket(GetDataRes packet)
        {
            // Any non-zero error code drops the reply, so a failed data request leaves isLoad
            // false.
            if (0 != packet.errorcode) return;

            if (0 == packet.datatag.CompareTo("TutorialID"))
            {
                CompareToServer(packet.datavalue);

                // 튜토리얼이 종료됐으면 -> 시나리오 동작.
                if (false == IsFinish)
                {
                    // Switching scenarios off lets the receiver forward gameplay events to
                    // tutorial actions, which it skips while a scenario is enabled.
                    ScenarioProcess.Inst.IsEnable = false;
                }   // end if~else
            }
            else if (0 == packet.datatag.CompareTo("TutorialData"))
            {
                char[] delimeter = { ';' };
                // Rows split on ';' and fields on ':' or ','. The first field is the key and the
                // rest are its values, e.g. "A:x,y," adds x and y under A. Empty pieces are
                // dropped, so a key with no values adds nothing, and a value containing any of
                // these separators does not come back intact.
                string[] dataRow = packet.datavalue.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);

                delimeter = new char[] { ':', ',' };
                foreach (string row in dataRow)
                {
                    string[] dataCol = row.Split(delimeter, System.StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 1; i < dataCol.Length; ++i)
                    {
                        // Passing false keeps parsing from sending the store back; values append
                        // to any already held under the key.
                        Add(dataCol[0], dataCol[i], false);
                    }   // end for
                }   // end foreach

                this.isLoad = true;
            }   // end if~else
        }   // end method
    }   // end class
}   // end namespace
