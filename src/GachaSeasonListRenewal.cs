/*
 * Shows the current gacha season's cash and mito reward lists with a countdown to the season's
 * end, and keeps the shared season ID current. OnEnable requests the list when no season is known
 * or the season has ended. Each GachaListRes rebuilds both grids from pooled entries only when the
 * season ID changes, and stores the next season if one is announced. Update redraws the countdown
 * when the second changes and swaps in the stored next season at zero. In the final 15 minutes it
 * re-checks once a minute, asking the server while no next season is stored. Info-button events
 * open a popup for the entry's car or item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace RALNEZO
{
    public class GachaSeasonListRenewal : IGacha, EventManager.IHandler
    {
        /// <summary>
        /// The number of minutes before the season ends at which next-season checks start.
        /// </summary>
        private const int refreshSeasonMin = 15;

        public GameObject cashGrid;
        public GameObject mitoGrid;

        public UILabel refreshTimeUI;
        public GameObject gachaPopupInfo;
        public GameObject gacha; //gachalist 리소스

        //프리팹 pool
        private int gachaPoolSize = 6;
        /// <summary>
        /// Whole seconds left in the season, recomputed by each GetRefreshTime call; it turns
        /// negative once the end has passed.
        /// </summary>
        private int refreshSec;

        /// <summary>
        /// Info-button events send gachaName, which is parsed as an index into these lists; it
        /// matches the index each pooled entry gets as its object name.
        /// </summary>
        private List<GachaListRes.Listcash> cashPopupList;
        private List<GachaListRes.Listmito> mitoPopupList;

        private List<UnityEngine.GameObject> cashGachaList;
        private List<UnityEngine.GameObject> mitoGachaList;
		
		/// <summary>
		/// The season end in milliseconds since 1970-01-01, as the conversions treat it; it is zero
		/// before any list arrives.
		/// </summary>
		private long gachaEndTime;
        /// <summary>
        /// The last displayed second count, so the label changes only when that value does.
        /// </summary>
        private int tempSec;

		private GachaListRes.Seasons curSeason;
	    private GachaListRes.Seasons nextSeason;

	    /// <summary>
	    /// True while a next-season check has run within the last minute, which stops Update from
	    /// starting another.
	    /// </summary>
	    private bool isNextSeasonInfo;
		
		void Awake()
		{
            GachaListRes.Register(this);
            GachaMachineEvent.Register(this);

			Evaluation.ASSERT(cashGrid);
			Evaluation.ASSERT(mitoGrid);
			Evaluation.ASSERT(refreshTimeUI);
            Evaluation.ASSERT(gachaPopupInfo);
            Evaluation.ASSERT(gacha);

            GachaPool();
		}
		
        void Start()
        {
            gachaPopupInfo.SetActive(false);
        }
		
		void OnEnable()
		{
            // Before any list, gachaEndTime is 0 and seasonID is null, so a request is sent.
            DateTime filter = new DateTime(1970, 1, 1).AddMilliseconds(gachaEndTime);
            filter = Singleton<DCTime>.Inst.Server2Local(filter);
		    
            //타임아웃이 남았으면 위 값들만 업데이트
            //남지 않았다면 request
            if (seasonID == null || filter < DateTime.Now)
            {
                StartCoroutine(SendGachaListRequest());
            }

	        // Cleared on every enable so the next-season check can run again right away.
	        isNextSeasonInfo = false;
        }
		
        void OnDestroy()
        {
			GachaListRes.Unregister(this);
            GachaMachineEvent.Unregister(this);

            if (cashGachaList != null)
            {
                cashGachaList.Clear();
                cashGachaList = null;
            }
            if (mitoGachaList != null)
            {
                mitoGachaList.Clear();
                mitoGachaList = null;
            }

			// Clearing the shared ID makes the next instance request a fresh list.
			seasonID = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is GachaListRes) CreateGachaList(iEvent as GachaListRes);
            else if (iEvent is GachaMachineEvent) CreateGachaTouchPopupInfo(iEvent as GachaMachineEvent);
        }
		
		//가챠 프리팹을 미리 만들어 놓습니다.
		private void GachaPool()
        {
            cashGachaList = new List<UnityEngine.GameObject>();
            mitoGachaList = new List<UnityEngine.GameObject>();

            // Six entries are created per grid in advance; CreateGacha adds more when a list is
            // longer.
            for (int i = 0; i < gachaPoolSize; i++)
            {
                cashGachaList.Add(NGUITools.AddChild(cashGrid, gacha));
                mitoGachaList.Add(NGUITools.AddChild(mitoGrid, gacha));
            }
        }

        private void CreateGachaTouchPopupInfo(GachaMachineEvent evt) // 가챠 팝업
        {
            switch (evt.action)
            {
                case Define.GachaMachineAction.CashGachaInfoButton:
                    // The name is the entry's pool index as a string, so "2" reads the third list
                    // element.
                    int gachaId = System.Convert.ToInt32(evt.gachaName);
                    CreateGachaTouchPopupInfo(cashPopupList[gachaId].car_id, (int)cashPopupList[gachaId].level);
                    break;

                case Define.GachaMachineAction.MitoGachaInfoButton:
                    gachaId = System.Convert.ToInt32(evt.gachaName);
                    CreateGachaTouchPopupInfo(mitoPopupList[gachaId].car_id, (int)mitoPopupList[gachaId].level);
                    break;
            }
        }

        private void CreateGachaTouchPopupInfo(string id, int level)
        {
            gachaPopupInfo.SetActive(true);
            // A positive level marks a car and sends GachaCarInfo with id and level; level 0 or
            // below marks an item and sends GachaItemInfo with the id only.
            if (0 < level)
            {
                //이벤트
                GachaMachineEvent evt = GachaMachineEvent.Instance();
                evt.action = Define.GachaMachineAction.GachaCarInfo;
                evt.id = id;
                evt.level = level;
                evt.Execute();
            }
            else
            {
                //이벤트
                GachaMachineEvent evt = GachaMachineEvent.Instance();
                evt.action = Define.GachaMachineAction.GachaItemInfo;
                evt.id = id;
                evt.Execute();
            }
        }

        private void CreateGachaList(GachaListRes evt) 
        {
            // Expects at least two seasons: index 0 is the current one and index 1 the next, where
            // season_id 0 means none is announced.
            GachaListRes.Seasons season = evt.seasons[0];
	        GachaListRes.Seasons nextSeason = evt.seasons[1];
            
	        // Without an announced next season, any stored one is kept.
	        if (nextSeason.seasoninfo.season_id != 0)
	        {
				this.nextSeason = nextSeason;
	        }

            //섭섭 아이디가 다르다면 새로 만들어준다
            if (seasonID == season.seasoninfo.season_id)  
            {
                   // For an unchanged season the lists stay as they are.
                   return;
            }

            CreateGachaList(season);
        }

		private void CreateGachaList(GachaListRes.Seasons season)
        {
	        // Clears the stored next season and the check flag, so checks for the following season
	        // start over.
	        this.nextSeason = null;
	        this.isNextSeasonInfo = false;

			curSeason = season;
			seasonID = season.seasoninfo.season_id;
			gachaEndTime = season.seasoninfo.endtime;

            CreateCashGachaList(season.listcash);
            CreateMitoGachaList(season.listmito);
        }

        /// <summary>
        /// All pool entries are hidden first, then the first GachaList.Count entries are reused and
        /// shown, so leftovers from a longer earlier list stay hidden.
        /// </summary>
        private void CreateCashGachaList(List<GachaListRes.Listcash> GachaList)
        {
            //캐쉬 가챠 리스트 초기화    
            NGUITools.SetActiveChildren(cashGrid, false);

            //캐쉬 가챠 리스트 등록
            cashPopupList = new List<GachaListRes.Listcash>();
            for (int i = 0; i < GachaList.Count; i++)
            {
                cashPopupList.Add(GachaList[i]);
            }

            // count is the next pool slot; CreateGacha advances it by ref, so element i fills pool
            // object i, named "i".
            int count = 0;
            foreach (GachaListRes.Listcash gacha in GachaList)
            {
                bool isGacha = 0 < gacha.level ? true : false;
                CreateGacha(gacha.car_id, (int)gacha.level, cashGrid, ref count, cashGachaList, isGacha);
            }
            cashGrid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Same steps as the cash list, for the mito grid and pool.
        /// </summary>
        private void CreateMitoGachaList(List<GachaListRes.Listmito> GachaList)
        {
            //마이토 가챠 리스트 초기화    
            NGUITools.SetActiveChildren(mitoGrid, false);

            //마이토 가챠 리스트 등록
            mitoPopupList = new List<GachaListRes.Listmito>();
            for (int i = 0; i < GachaList.Count; i++)
            {
                mitoPopupList.Add(GachaList[i]);
            }

            int count = 0;
            foreach (GachaListRes.Listmito gacha in GachaList)
            {
                bool isGacha = 0 < gacha.level ? true : false;
                CreateGacha(gacha.car_id, (int)gacha.level, mitoGrid, ref count, mitoGachaList, isGacha);
            }
            mitoGrid.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Fills pool slot poolCount and grows the pool when the list outruns it; a seventh entry,
        /// for example, adds a seventh child to the grid.
        /// </summary>
        private void CreateGacha(string gachaId, int level, GameObject grid, ref int poolCount, List<UnityEngine.GameObject> gachaList, bool isGacha)
        {
            //캐쉬 가챠 pool 리스트 생성
            if (gachaList.Count <= poolCount)
            {
                gachaList.Add(NGUITools.AddChild(grid, gacha));
            }
            GachaChild item = gachaList[poolCount].gameObject.transform.GetComponent<GachaChild>();

            // Car entries show the car image and the level; item entries show the item sprite.
            item.gacha.SetActive(isGacha);
            item.item.SetActive(!isGacha);
            item.level.SetActive(isGacha); //level 짝

            gachaList[poolCount].name = poolCount.ToString();
            gachaList[poolCount].SetActive(true);
            poolCount++;

            if (isGacha)
            {
                // The name label is set only when the vehicle table holds the id; otherwise it
                // keeps the pooled object's earlier text.
                Utility.VehicleIconAssetLoadAsync(gachaId, item.imgGacha, UnityEngine.Color.white);
                item.mark.spriteName = Utility.GetVehicleGradeIconName(level);

                RALNEZO.Content.Flyweight.Vehicle carInfo = null;
				if (RALNEZO.Content.Flyweight.Vehicle.POOL.Get(gachaId, out carInfo))
				{
                    item.uiName.text = carInfo.Name;
                }
            }
            else
            {
                // A reused entry may have shown a car's grade mark, so the mark's atlas is
                // cleared; the id itself serves as the item sprite name.
                item.mark.atlas = null;
                item.imgItem.spriteName = gachaId;

                RALNEZO.Content.Flyweight.Item itemInfo = null;
                if (RALNEZO.Content.Flyweight.Item.POOL.Get(gachaId, out itemInfo))
                {
                    item.uiName.text = itemInfo.Name;
                }
            }
        }

        private int GetRefreshTime()
        {
            DateTime filter = new DateTime(1970, 1, 1).AddMilliseconds(gachaEndTime);
            TimeSpan time = Singleton<DCTime>.Inst.DeltaServerTimeSpan(filter);

            // The whole remaining time is counted, so 1:05:30 reads as 3930 seconds and shows
            // "65:30".
            refreshSec = (int)time.TotalSeconds;
            return refreshSec;
        }

        void Update()
        {
            // GetRefreshTime runs up to three times per frame, and each call refreshes refreshSec,
            // which the lines below read. A negative value, after the season end, leaves the label
            // unchanged.
            if (tempSec == GetRefreshTime() || GetRefreshTime() < 0)
            {
                return;
            }

            tempSec = GetRefreshTime();
            int minute = refreshSec / 60;
            int second = refreshSec % 60;
            refreshTimeUI.text = string.Format("{0:D2}:{1:D2}", minute, second);

            // The stored next season is swapped in when the countdown reads exactly zero.
            if (refreshSec == 0 && this.nextSeason != null)
            {
                CreateGachaList(this.nextSeason);
            }
            
            // Below 15 minutes, at 14:59 for example, a check runs; the flag then blocks further
            // checks until NextSeasonCheck clears it 60 seconds later.
            if (minute < refreshSeasonMin && !this.isNextSeasonInfo)
            {
                StopCoroutine(NextSeasonCheck());
                StartCoroutine(NextSeasonCheck());
                GetNextSeasonInfo();
            }
        }

	    private IEnumerator NextSeasonCheck()
	    {
		    yield return new WaitForSeconds(60.0f);
		    isNextSeasonInfo = false;
	    }

	    private void GetNextSeasonInfo()
	    {
		    isNextSeasonInfo = true;
		    if (this.nextSeason == null)
		    {
			    DateTime filter = new DateTime(1970, 1, 1).AddMilliseconds(curSeason.seasoninfo.endtime);
			    filter = Singleton<DCTime>.Inst.Server2Local(filter);

				// A request goes out only in the last 15 minutes of the current season and only
				// while no next season is stored.
				if(filter.AddMinutes(-refreshSeasonMin) < DateTime.Now)
				{
			        StartCoroutine(SendGachaListRequest());
				}
		    }
	    }

        private IEnumerator SendGachaListRequest()
        {
	        // Waits frame by frame until the state machine is idle before sending the list
	        // request.
	        while (IFSM.current != FSM.IdleState.Inst)
	        {
		        yield return null;
	        }
	        Network.Proxy.Send(GachaListReq.Instance());
        }
    }
}
