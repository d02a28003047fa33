/*
 * Turns a message box entry from the server into a Stock, rewriting its text for system messages
 * and parsing its attached gift. System messages are those with sender GID 0; their text is
 * stripped of quotes, spaces and braces and split into tokens so ranking, daily mission and
 * tutorial payloads can be read by position. Parse failures are caught and logged in the
 * constructor, so the object is still created with whatever fields were set before the error.
 */
namespace RALNEZO.Content.Instance
{
	//-------------------------------------------------------------------------
	public class Message : IInstance
	{
		public struct Stock
		{
			public long GID;
			public string senderName;
			public long senderGID;
			public long receivedTime;
			public long msgType;
			public long msgState;
			public string msgText;
			public Gift gift;

			public class Source
			{}

			public class Ranking : Source
			{
				public int seasonID;
				public int type;
				public int rank;
			}

			public class DailyMission : Source
			{
				public int dayID;
				public Flyweight.Mission missionFly;
			}
		}

		Stock mStock;

		//---------------------------------------------------------------------
		//	Constructor / Destructor
		public Message(ListMessageboxRes.Msg message)
		{
			mStock.GID = message.gid;
			mStock.senderGID = message.senderuserno;
			mStock.senderName = message.sendername;
			mStock.receivedTime = message.cdate;
			mStock.msgType = message.msgtype;
			mStock.msgText = message.msgtext;
			mStock.msgState = message.msgstate;
			
			// If parsing the sender throws (a bad number or too few tokens), ParseItemParam is
			// skipped and gift stays unset, while Dirty still runs.
			try
			{
				// Type 0 gets fixed text; a system sender handled below can still overwrite it.
				if (mStock.msgType == 0)
				{
					mStock.msgText = "Friend sent you a Ruby.";
				}

				ParseSenderAndMessage(message.sendername, message.msgtext);
				ParseItemParam(message.itemparam);
			}
			catch (System.Exception exp)
			{
				Dev.Log.Error(exp.ToString());
			}


			Dirty();
		}

		public Stock stock
		{
			get
			{
				return mStock;
			}
			set
			{
				mStock = value;
				Dirty();
			}
		}

		void ParseSenderAndMessage(string sender, string msg)
		{
			// System체크
			if (0 != mStock.senderGID) return;
			{
				// Messages from a real user have returned above; from here on only sender GID 0 is
				// handled, and an empty sender name becomes "System".
				if (string.IsNullOrEmpty(mStock.senderName))
				{
					mStock.senderName = "System";
				}

				msg = msg.Replace("\"", string.Empty);
				msg = msg.Replace(" ", string.Empty);
				msg = msg.Replace("{", string.Empty);
				msg = msg.Replace("}", string.Empty);
				// Example: the ranking payload
				// {"type":"score","season":1,"ranktype":3,"rankpos":1,"rankpoint":34567} becomes
				// type, score, season, 1, ranktype, 3, rankpos, 1, rankpoint, 34567, so index 3 is
				// the season, 5 the rank type and 7 the position.
				string[] lines = msg.Split(new string[] { ",", ":" }, System.StringSplitOptions.RemoveEmptyEntries);
				if ("ranking" == sender)
				{
					// 점수 지급 = { "type" : "score", "season":1, "ranktype":3, "rankpos":1, "rankpoint":34567},
					long seasonID = long.Parse(lines[3]);
					long rankType = long.Parse(lines[5]);
					long rank = long.Parse(lines[7]);

					string type = string.Empty;
					// An unknown rank type leaves the label empty, giving text like " Rank No.1".
					switch ((Define.RankType)((uint)rankType))
					{
						case Define.RankType.Distance:
							type = "Distance";
							break;
						case Define.RankType.Score:
							type = "Score";
							break;
						case Define.RankType.HUV:
							type = "HUV";
							break;
						case Define.RankType.BOSS:
							type = "Boss";
							break;
						default:
							break;
					}
					mStock.msgText = string.Format("{0} Rank No.{1}", type, longEx.Thousand( rank ));
				}
				else if ("dailymission" == sender)
				{
					// 데일리 미션 = { "msgtype": "dailymission", "missionid":"10000", }
					string ID = lines[3];
					Flyweight.Mission fly = null;
					// In the daily payload index 3 is the mission ID, e.g. "10000"; if the pool
					// has no such mission the text is left as received.
					Flyweight.TableLoaderSingle<Flyweight.DailyMissionPool>.Inst.Get(ID, out fly);
					if (null != fly)
					{
						mStock.msgText = string.Format("Daily - " + fly.Name, new object[0]);
					}
				}
				else if ("tutorialreward" == sender)
				{
					// While the tutorial is unfinished, the stripped payload and this message's
					// GID are handed to the tutorial process.
					if (!Singleton<TutorialProcess>.Inst.IsFinish)
					{
						Singleton<TutorialProcess>.Inst.Add(msg, stock.GID.ToString(), false);
					}
					if (false == string.IsNullOrEmpty(mStock.msgText))
					{
						mStock.msgText = "Tutorial Reward Item";
					}
				}
				else if ("GM" != sender)
				{
					if (!string.IsNullOrEmpty(sender))
					{
						Dev.Log.Warning("[DC] Unknown message sender type : " + sender);
					}
				}
			}
			// Reached only for system messages, and compares against the already stripped text.
			if ("attendancestreak" == msg)
			{
				mStock.msgText = "Attendance streak gift.";
			}
		}

		void ParseItemParam(string itemParam)
		{
			mStock.gift = Gift.Create(itemParam);
		}
	}
}
