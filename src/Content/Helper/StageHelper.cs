/*
 * Reads stage properties the same way for both kinds of stage instance, so callers need not know
 * whether a stage is an event stage or a normal one. Find fetches a stage from the event or normal
 * stage bag. Every other method takes that IStage, returns a default value for null, and then
 * branches on its concrete type. Event stages mostly carry their values directly on their stock
 * record, while normal stages mostly read them through the flyweight their stock references. A
 * group of map and spawn accessors near the end read the flyweight for both kinds. Any stage that
 * is not an EventStage takes the NormalStage branch.
 */
using System.Collections.Generic;
using System.Collections;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Instance.Bag;
using IStage = RALNEZO.Content.Instance.IStage;
using EventStage = RALNEZO.Content.Instance.EventStage;
using NormalStage = RALNEZO.Content.Instance.NormalStage;

namespace RALNEZO.Content.Helper
{
    /*
     * @brief : 상속받은 대상을 헬퍼한다. 
     */
    public static class StageHelper
    {
        /// <summary>
        /// Picks the bag from isEvent alone and does not try the other bag, so an event id looked
        /// up with isEvent false goes to the normal bag. The event bag returns null for an unknown
        /// id. IStage, EventStage and NormalStage here are aliases for the Instance types, while
        /// the bags are named in full because the Bag namespace also declares an EventStage.
        /// </summary>
        public static IStage Find(string id, bool isEvent)
        {
            if (isEvent)
                return RALNEZO.Content.Instance.Bag.EventStage.Inst.Get(id);
            return RALNEZO.Content.Instance.Bag.NormalStage.Inst.Get(id);        
        }
        /// <summary>
        /// Both kinds keep the id on their stock; a null stage gives an empty string rather than
        /// null.
        /// </summary>
        public static string ID(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.ID;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.ID;
                }
            }
            return res;
        }
        /// <summary>
        /// Returns whatever flyweight the stage's stock points at, or null for a null stage; most
        /// later accessors read through this same stock.flyweight reference for both kinds.
        /// </summary>
        public static RALNEZO.Content.Flyweight.IStage IFlyweight(IStage iStage)
        {
            RALNEZO.Content.Flyweight.IStage refFlyIStage = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    refFlyIStage = stage.stock.flyweight;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    refFlyIStage = stage.stock.flyweight;
                }
            }
            return refFlyIStage;
        }
        /// <summary>
        /// Event stages hold the nation id as a plain string on the stock; normal stages take it
        /// from the nation flyweight and fall back to an empty string when no nation flyweight is
        /// linked.
        /// </summary>
        public static string NationID(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.nationID;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    if (stage.stock.flyweight.NationFly != null)
                        res = stage.stock.flyweight.NationFly.ID;
                }
            }
            return res;
        }
        public static string NationName(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.nationName;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    // Same empty-string fallback as NationID when the normal stage has no nation
                    // flyweight.
                    if (stage.stock.flyweight.NationFly != null)
                        res = stage.stock.flyweight.NationFly.Name;
                }
            }
            return res;
        }
        /// <summary>
        /// For event stages the nation object is resolved by looking up the stored nation id in
        /// NormalNation.POOL, so both kinds end up with the same nation object type; normal stages
        /// read it directly from the flyweight.
        /// </summary>
        public static INation NationFly(IStage iStage)
        {
            INation refINation = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    NormalNation nationPublic;
                    // Only the out parameter is used; Get's return value, if it has one, is
                    // ignored.
                    NormalNation.POOL.Get(stage.stock.nationID, out nationPublic);
                    refINation = nationPublic;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    refINation = stage.stock.flyweight.NationFly;
                }
            }
            return refINation;
        }
        /// <summary>
        /// Difficulty, Stamina and Support share one split: a stock field for event stages, a
        /// flyweight property for normal stages, and 0 or false for a null stage.
        /// </summary>
        public static long Difficulty(IStage iStage)
        {
            long res = 0L;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.difficulty;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.Difficulty;
                }
            }
            return res;
        }
        /// <summary>
        /// Event stamina is read from the stock, normal stamina from the flyweight; a null stage
        /// gives 0.
        /// </summary>
        public static long Stamina(IStage iStage)
        {
            long res = 0L;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.stamina;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.Stamina;
                }
            }
            return res;
        }
        /// <summary>
        /// A null stage gives false, the same value as a stage with support off.
        /// </summary>
        public static bool Support(IStage iStage)
        {
            bool res = false;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.support;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.Support;
                }
            }
            return res;
        }
        /// <summary>
        /// Event stages return stock.req_clear_id as stored; normal stages return the ID of the
        /// ReqStageFly flyweight, or an empty string when none is linked.
        /// </summary>
        public static string ReqStageID(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.req_clear_id;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    if (stage.stock.flyweight.ReqStageFly != null)
                        res = stage.stock.flyweight.ReqStageFly.ID;
                }
            }
            return res;
        }
        /// <summary>
        /// Same pattern as ReqStageID: the event stock's questID as stored, or the ID of the
        /// QuestFly flyweight for normal stages, empty when unlinked.
        /// </summary>
        public static string QuestID(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.questID;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    if (stage.stock.flyweight.QuestFly != null)
                        res = stage.stock.flyweight.QuestFly.ID;
                }
            }
            return res;
        }
        /// <summary>
        /// Mirrors NationFly: event stages resolve the quest through Quest.POOL by their stored
        /// questID. The global:: prefix makes the name resolve from the root namespace instead of
        /// from the namespaces around this class.
        /// </summary>
        public static global::RALNEZO.Content.Flyweight.Quest QuestFly(IStage iStage)
        {
            global::RALNEZO.Content.Flyweight.Quest refQuest = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    global::RALNEZO.Content.Flyweight.Quest.POOL.Get(stage.stock.questID, out refQuest);
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    refQuest = stage.stock.flyweight.QuestFly;
                }
            }
            return refQuest;
        }
        /// <summary>
        /// StartDate, EndDate, RewardType and Reward exist only on event stocks; both normal stages
        /// and null give 0 or null, so a 0 result cannot tell those cases apart.
        /// </summary>
        public static long StartDate(IStage iStage)
        {
            long result = 0L;
            if ((iStage != null) && (iStage is EventStage))
            {
                EventStage stage = (iStage as EventStage);
                result = stage.stock.startDate;
            }
            return result;
        }
        public static long EndDate(IStage iStage)
        {
            long result = 0L;
            if ((iStage != null) && (iStage is EventStage))
            {
                EventStage stage = (iStage as EventStage);
                result = stage.stock.endDate;
            }
            return result;
        }
        public static long RewardType(IStage iStage)
        {
            long result = 0L;
            if ((iStage != null) && (iStage is EventStage))
            {
                EventStage stage = (iStage as EventStage);
                result = stage.stock.rewardType;
            }
            return result;
        }
        public static Gift Reward(IStage iStage)
        {
            Gift result = null;
            if ((iStage != null) && (iStage is EventStage))
            {
                EventStage stage = (iStage as EventStage);
                result = stage.stock.reward;
            }
            return result;
        }
        /// <summary>
        /// Unlike the other accessors, this one returns early with StageState.None for null; both
        /// kinds keep their state on their own stock rather than on the flyweight.
        /// </summary>
        public static RALNEZO.Define.StageState State(IStage iStage)
        {
            RALNEZO.Define.StageState res = RALNEZO.Define.StageState.None;
            if (iStage == null)
                return res;

            if (iStage is EventStage)
            {
                EventStage stage = (iStage as EventStage);
                res = stage.stock.state;
            }
            else
            {
                NormalStage stage = (iStage as NormalStage);
                res = stage.stock.state;
            }
            return res;
        }
        /// <summary>
        /// Returns null, not an empty string, for a null stage, so callers have to handle null
        /// here.
        /// </summary>
        public static string Param(IStage iStage)
        {
            string res = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.param;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.param;
                }
            }
            return res;
        }
        /// <summary>
        /// Both kinds store cDate on their own stock.
        /// </summary>
        public static long CDate(IStage iStage)
        {
            long res = 0L;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.cDate;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.cDate;
                }
            }
            return res;
        }
        /// <summary>
        /// Only event stages carry a nation state. A normal stage gets 0 and an error is logged on
        /// every call, while a null stage gets 0 without any log.
        /// </summary>
        public static long NationState(IStage iStage)
        {
            long res = 0L;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.nationState;
                }
                else
                {
                    res = 0;
                    Dev.Log.Error("not yet implemented. ");
                }
            }
            return res;
        }
        /// <summary>
        /// Event stages return the stock's nation name in place of a stage name and log a warning
        /// on every call; normal stages return the flyweight's Name.
        /// </summary>
        public static string Name(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.nationName;
                    Dev.Log.Warning("[DC] 패킷에 스테이지 이름이 없다.");
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.Name;
                }
            }
            return res;
        }
        /// <summary>
        /// From here to the end, both kinds read the same property from stock.flyweight, so event
        /// stages also rely on having a flyweight attached.
        /// </summary>
        public static int CheckPointDist(IStage iStage)
        {
            int res = 0;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.CheckPointDist;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.CheckPointDist;
                }
            }
            return res;
        }
        /// <summary>
        /// The minimum and maximum fuel charge times are read separately; nothing here relates one
        /// to the other.
        /// </summary>
        public static int FuelChargeMinSec(IStage iStage)
        {
            int res = 0;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.FuelChargeMinSec;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.FuelChargeMinSec;
                }
            }
            return res;
        }
        public static int FuelChargeMaxSec(IStage iStage)
        {
            int res = 0;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.FuelChargeMaxSec;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.FuelChargeMaxSec;
                }
            }
            return res;
        }
        /// <summary>
        /// The spawn strings are returned as stored, with no parsing, and an empty string for a
        /// null stage.
        /// </summary>
        public static string TrafficSpawn(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.TrafficSpawn;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.TrafficSpawn;
                }
            }
            return res;
        }
        public static string CoinBoxSpawn(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.CoinBoxSpawn;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.CoinBoxSpawn;
                }
            }
            return res;
        }
        public static string ObjectSpawn(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.ObjectSpawn;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.ObjectSpawn;
                }
            }
            return res;
        }
        public static string Desc(IStage iStage)
        {
            string res = string.Empty;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    res = stage.stock.flyweight.Desc;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    res = stage.stock.flyweight.Desc;
                }
            }
            return res;
        }
        /// <summary>
        /// Returns the flyweight's BuildingGroups value, or null for a null stage.
        /// </summary>
        public static IList<BuildingGroup> BuildingGroups(IStage iStage)
        {
            IList<BuildingGroup> result = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    result = stage.stock.flyweight.BuildingGroups;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    result = stage.stock.flyweight.BuildingGroups;
                }
            }
            return result;
        }
        public static IList<string> Landmarks(IStage iStage)
        {
            IList<string> result = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    result = stage.stock.flyweight.Landmarks;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    result = stage.stock.flyweight.Landmarks;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the track flyweight, or null for a null stage.
        /// </summary>
        public static Track TrackFly(IStage iStage)
        {
            Track result = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    result = stage.stock.flyweight.TrackFly;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    result = stage.stock.flyweight.TrackFly;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the HUV group flyweight, or null for a null stage.
        /// </summary>
        public static HUVGroup HuvGroupFly(IStage iStage)
        {
            HUVGroup result = null;
            if (iStage != null)
            {
                if (iStage is EventStage)
                {
                    EventStage stage = (iStage as EventStage);
                    result = stage.stock.flyweight.HuvGroupFly;
                }
                else
                {
                    NormalStage stage = (iStage as NormalStage);
                    result = stage.stock.flyweight.HuvGroupFly;
                }
            }
            return result;
        }
    }
}
