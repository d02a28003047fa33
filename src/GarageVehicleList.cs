/*
 * Builds and maintains a scrolling grid of vehicle rows cloned from the inactive template, and
 * shows the bag count. Garage events open the list in vehicle or synthesis mode and build the rows
 * on the first opening; in vehicle mode they also raise a selection of the account's current
 * vehicle. Content-change events diff the rows against the bag. Init starts a coroutine that waits
 * for isInit before setting the grid's sort function and resetting the scroll, so isInit must be
 * set last. Sorting keeps the account's current vehicle, if any, on top, then orders rows by type
 * priority or by grade.
 */
namespace RALNEZO
{
    using System;
	using System.Collections;
	using System.Collections.Generic;
    using UnityEngine;

	public class GarageVehicleList :  MonoBehaviour, EventManager.IHandler
	{
		public GameObject template;
		public UIGrid grid;
		public UIScrollView scroll;
		public UILabel countLabel;
		public GarageCarSortButton sortButton;

		/// <summary>
		/// Static handle set to the most recently awoken list and cleared in OnDestroy.
		/// </summary>
		public static GarageVehicleList Inst = null;
		/// <summary>
		/// True while opened for synthesis; InitReposition then skips raising the current-vehicle
		/// selection.
		/// </summary>
		private bool isSynthPanel = false;
        public bool IsSynthPanel { get { return isSynthPanel; } }
        /// <summary>
        /// Set at the end of Init and cleared by AllDelete; it guards the one-time row build and
        /// releases InitReposition.
        /// </summary>
        private bool isInit = false;
		/// <summary>
		/// Read only by SortToType. It stays empty until a non-grade sort is picked, and an empty
		/// value makes SortToType fall through to grade order.
		/// </summary>
		private string sortType = string.Empty;

        private void Awake()
		{
            Inst = this;
			Evaluation.ASSERT(template);
			Evaluation.ASSERT(grid);
			Evaluation.ASSERT(scroll);
			Evaluation.ASSERT(countLabel);
			Evaluation.ASSERT(sortButton);

			// 임시 비활성
			template.SetActive(false);

            // The sort button calls Sort with its chosen key, such as "GRADE" or a vehicle type.
            sortButton.sort = Sort;
			ContentChanged.Register(this);
            GarageButtonEvent.Register(this);
		}
		private void OnDestroy()
		{
            ContentChanged.Unregister(this);
            GarageButtonEvent.Unregister(this);
            Inst = null;
            template = null;
			grid = null;
			scroll = null;
			countLabel = null;
			sortButton = null;
		}
		public void OnEvent(IEvent iEvent)
		{
            if(iEvent is GarageButtonEvent)
			{
                GarageButtonEvent evt = iEvent as GarageButtonEvent;
                // Actions other than the three below are ignored.
                switch (evt.action)
                {
                    case Define.GarageAction.OpenSynthesis:
                        isSynthPanel = true;
                        if(!gameObject.activeSelf)
                        {
                            gameObject.SetActive(true);

                            grid.repositionNow = true;
                            grid.Reposition();
                        }
                        // The rows are made on the first opening.
                        if (!isInit)
                            Init();
                        // Clears any row highlight left from the previous opening.
                        SelectWidgetOff();
                        break;

                    case Define.GarageAction.VehiclePanelOpened:
                        isSynthPanel = false;
                        if(!gameObject.activeSelf)
                        {
                            gameObject.SetActive(true);

                            grid.repositionNow = true;
                            grid.Reposition();
                        }
                        if (!isInit)
                            Init();
                        SelectWidgetOff();
                        // When the account has a current vehicle, raises VehicleSelected for it
                        // with extraData -1. This is the same event InitReposition raises after
                        // the first build.
                        if (RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null)
                        {
                            GarageButtonEvent select = GarageButtonEvent.Instance();
                            select.action = Define.GarageAction.VehicleSelected;
                            select.extraData = -1;
                            select.iConent = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
                            select.Execute();
                        }

                        break;

                    case Define.GarageAction.CharacterPanelOpened:
                        // Hidden rather than destroyed, so the rows and isInit survive for the
                        // next vehicle or synthesis opening.
                        gameObject.SetActive(false);
                        break;
                }
            }
            else if(iEvent is ContentChanged)
			{
                ContentChanged evt = iEvent as ContentChanged;

                // Other content kinds leave the rows untouched.
                if(evt.contents == Define.Contents.VehicleList || evt.contents == Define.Contents.Vehicle)
                    Refresh();
			}
		}

		public void Init()
		{
            // StartCoroutine runs InitReposition up to its first yield at once. isInit is still
            // false here, so the coroutine waits and only finishes after the rows below exist.
            StartCoroutine(InitReposition());

			foreach (RALNEZO.Content.Instance.Vehicle vehicle in RALNEZO.Content.Instance.Bag.Vehicle.Inst)
			{
				// Passing false defers repositioning; InitReposition sets repositionNow once for
				// all rows.
				Create(vehicle, false);
			}

			UpdateCount();

            // Must stay after the loop: it releases InitReposition and stops later openings from
            // building the rows again.
            isInit = true;
        }

        IEnumerator InitReposition()
        {
            // Waits one frame per pass until Init has finished building the rows.
            while (false == isInit)
                yield return null;

            // GradeFrist is the default order until the sort button picks another through Sort.
            grid.sorted = true;
            grid.repositionNow = true;
            grid.sortFun = GradeFrist;
            scroll.ResetPosition();

            // In synthesis mode no vehicle is preselected.
            if (false == isSynthPanel)
            {
                if (RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null)
                {
                    GarageButtonEvent select = GarageButtonEvent.Instance();
                    select.action = Define.GarageAction.VehicleSelected;
                    select.extraData = -1;
                    select.iConent = RALNEZO.Content.Instance.MyAccount.Inst.vehicle;
                    select.Execute();
                }
            }

            sortButton.Init();
        }

        /// <summary>
        /// Destroys every row except the template and clears isInit, so the next opening rebuilds
        /// the rows through Init. Object.Destroy takes effect at the end of the frame, so
        /// childCount and the indices stay stable during the loop.
        /// </summary>
        public void AllDelete()
		{
            if (false == this.gameObject.activeSelf)
                this.gameObject.SetActive(true);

			Transform tf = grid.transform;
			for (int i = 0; i < tf.childCount; i++)
			{
				var child = tf.GetChild(i).gameObject;
				// The template is also a grid child and must survive for later clones.
				if (child.GetInstanceID() == template.GetInstanceID())
					continue;

				child.SetActive(false);
				UnityEngine.Object.Destroy(child);
			}

            isInit = false;
		}
		public void Create(RALNEZO.Content.Instance.Vehicle vehicle, bool sort)
		{
            // The clone copies the template's inactive state, so it is activated explicitly.
            GameObject newChild = NGUITools.AddChild(grid.gameObject, template);
            Evaluation.ASSERT(newChild);
            newChild.SetActive(true);

            // Each row must carry a SynthVehicleKey; it is opened with the vehicle and later read
            // by the sort comparers and Refresh.
            var key = newChild.GetComponent<SynthVehicleKey>();
            Evaluation.ASSERT(key);
            key.Open(vehicle);

			// Only while the tutorial is not shut down, tutorial elements on the row are matched
			// against this vehicle's GID and ID.
			if (false == RALNEZO.TutorialManager.Inst.ShutdownTutorial)
			{
				var tutorialElement = newChild.GetComponents<UITutorialElement>();
				if (null != tutorialElement)
				{
					foreach (var e in tutorialElement)
						e.CompareData(vehicle.stock.GID.ToString(), vehicle.stock.ID, true, this.grid);
				}
			}

            // Pass true only for a single insertion; batch callers pass false and reposition once
            // at the end.
            if (sort)
			{
				grid.repositionNow = true;
				grid.Reposition();
			}
		}
        /// <summary>
        /// Adds a row that copies another row's key and starts at that row's world position; the
        /// grid is not repositioned here.
        /// </summary>
        public void Clone(SynthVehicleKey sourceKey)
        {
            GameObject newChild = NGUITools.AddChild(grid.gameObject, template);
            Evaluation.ASSERT(newChild);
            newChild.SetActive(true);
            newChild.transform.position = sourceKey.transform.position;

            SynthVehicleKey key = newChild.GetComponent<SynthVehicleKey>();
            Evaluation.ASSERT(key);
            key.Clone(sourceKey);
        }
		/// <summary>
		/// Diffs the rows against the bag: it destroys every removed row, refreshes at most
		/// one row whose level changed since it was opened, and adds rows for bag vehicles that
		/// have none.
		/// </summary>
		public void Refresh()
		{
			Transform tf = grid.transform;
			// Only the template, or nothing, means the rows were never built, so there is nothing
			// to diff yet.
			if (tf.childCount <= 1)
				return;

			RALNEZO.Content.Instance.Bag.Vehicle bag = RALNEZO.Content.Instance.Bag.Vehicle.Inst;

			HashSet<long> exist = new HashSet<long>();

			List<GameObject> removedKeyObjs = new List<GameObject>();
			SynthVehicleKey synthesizedKey = null;
			for (int i = 0; i < tf.childCount; i++)
			{
				Transform childTf = tf.GetChild(i);
				SynthVehicleKey key = childTf.GetComponent<SynthVehicleKey>();
				if (template.GetInstanceID() == childTf.gameObject.GetInstanceID())
					continue;

				// The GID is read before the reset, because afterwards vehicleInst may be null.
				exist.Add(key.vehicleInst.stock.GID);
                // After this call vehicleInst reflects the bag: it is null if the vehicle has
                // gone, and otherwise it is checked against initialLevel.
                key.OnVehicleBagReset();
				// A null vehicleInst after the reset marks a vehicle that has left the bag; if
				// several have left, every one found is kept for removal.
				if (key.vehicleInst == null)
				{
					removedKeyObjs.Add(childTf.gameObject);
					continue;
				}

				// Example: a row opened at level 3 whose vehicle is now level 4 is refreshed in
				// place, not recreated.
				if (key.vehicleInst.stock.level != key.initialLevel)
				{
					synthesizedKey = key;
					continue;
				}
            }

            // Bag vehicles whose GID no row had are new and get rows below.
            List<RALNEZO.Content.Instance.Vehicle> addList = new List<RALNEZO.Content.Instance.Vehicle>(10);
            foreach (RALNEZO.Content.Instance.Vehicle newVehicle in bag)
			{
				if (false == exist.Contains(newVehicle.stock.GID))
					addList.Add(newVehicle);
			}

			foreach (GameObject removedKeyObj in removedKeyObjs)
			{
				// Hidden at once, since Destroy only takes effect at the end of the frame.
				removedKeyObj.SetActive(false);
				UnityEngine.Object.Destroy(removedKeyObj);
			}

			if (null != synthesizedKey)
			{
				synthesizedKey.Refresh();
			}

			foreach (RALNEZO.Content.Instance.Vehicle addVehicle in addList)
				Create(addVehicle, false);

            addList = null;

            // Updates the count, then does one reposition that covers every removal and addition.
            UpdateCount();
			grid.repositionNow = true;
			grid.Reposition();
        }
		/// <summary>
		/// Shows the count over the capacity; for example, 12 vehicles in a 50-slot bag give "(12 /
		/// 50)". Without a bag instance, a fixed label is shown.
		/// </summary>
		private void UpdateCount()
		{
			if (null != RALNEZO.Content.Instance.Bag.Vehicle.Inst)
				countLabel.text = string.Format("({0} / {1})", RALNEZO.Content.Instance.Bag.Vehicle.Inst.Count, RALNEZO.Content.Instance.Bag.Vehicle.Inst.Capacity);
			else
				countLabel.text = "(99 / 99)";
		}
        private void SelectWidgetOff()
        {
            // GetComponentsInChildren skips inactive objects, so the hidden template is not
            // touched.
            var keys = grid.GetComponentsInChildren<SynthVehicleKey>();
            foreach (var k in keys)
                k.SelectOnOff(false);
        }
		/// <summary>
		/// Returns null, not an empty array, when no active row carries T.
		/// </summary>
		public T[] GetComponentsInList<T>() where T : MonoBehaviour
		{
			T[] comps = grid.gameObject.GetComponentsInChildren<T>();
			if (null == comps || 1 > comps.Length)
				return null;

			return comps;
		}
        /// <summary>
        /// "GRADE" selects grade order, and any other key is stored and ordered by type priority.
        /// Then the grid repositions, the scroll returns to its start and the count is refreshed.
        /// </summary>
        private void Sort(string sort)
        {
            grid.repositionNow = true;

            if (sort.CompareTo("GRADE") == 0)
            {
                grid.sortFun = GradeFrist;
            }
            else
            {
                sortType = sort;
                grid.sortFun = SortToType;
            }

            grid.Reposition();
			scroll.ResetPosition();
            UpdateCount();
        }
		/// <summary>
		/// Grid comparer: the account's current vehicle sorts first and the rest go to GradeFrist
		/// on their keys. With no current vehicle, only the grade order applies.
		/// </summary>
		private int GradeFrist(Transform a, Transform b)
		{
            var keyA = a.GetComponent<SynthVehicleKey>();
            var keyB = b.GetComponent<SynthVehicleKey>();

            if(RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null)
            {
                long selectedVehicleGID = RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.GID;

                // Returns -1 when only a is the current vehicle and 1 when only b is; if both or
                // neither are, grade decides.
                if (keyA.vehicleInst.stock.GID == selectedVehicleGID)
                {
                    if (keyB.vehicleInst.stock.GID != selectedVehicleGID)
                        return -1;
                }

                if (keyA.vehicleInst.stock.GID != selectedVehicleGID)
                {
                    if (keyB.vehicleInst.stock.GID == selectedVehicleGID)
                        return 1;
                }
            }

            return GradeFrist(keyA, keyB);
        }
        /// <summary>
        /// Applies the same current-vehicle rule, then a type priority chain chosen by sortType,
        /// then grade. Example with "SEDAN": a Sedan beats an RV, an RV beats a Hatchback and a
        /// Hatchback beats a Sport. Two vehicles of one type, or two of types outside the chain, go
        /// to GradeFrist.
        /// </summary>
        private int SortToType(Transform a, Transform b)
        {
            var l = a.GetComponent<SynthVehicleKey>();
            var r = b.GetComponent<SynthVehicleKey>();

            int resultValue = 0;

            // 캐릭터의 현재 선택 차량 최상단 고정
            if (RALNEZO.Content.Instance.MyAccount.Inst.vehicle != null)
            {
                long selectedVehicleGID = RALNEZO.Content.Instance.MyAccount.Inst.vehicle.stock.GID;

                if (l.vehicleInst.stock.GID == selectedVehicleGID)
                {
                    if (r.vehicleInst.stock.GID != selectedVehicleGID)
                        return -1;
                }

                if (l.vehicleInst.stock.GID != selectedVehicleGID)
                {
                    if (r.vehicleInst.stock.GID == selectedVehicleGID)
                        return 1;
                }
            }

            // Unrecognised keys, including the empty default, skip straight to grade order.
            switch (sortType)
            {
                case "HATCHBACK":
                    resultValue = HatchSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SportsSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SedanSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = RVSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    break;

                // The key is "SPORTS", but SportsSort matches the type name "Sport".
                case "SPORTS":
                    resultValue = SportsSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SedanSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = RVSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = HatchSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    break;

                case "SEDAN":
                    resultValue = SedanSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = RVSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = HatchSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SportsSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    break;

                case "RV":
                    resultValue = RVSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = HatchSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SportsSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    resultValue = SedanSort(l, r);
                    if (resultValue != 0)
                        return resultValue;

                    break;
            }

            return GradeFrist(l, r);
        }
		/// <summary>
		/// Orders by higher level first, then higher GID, then string.Compare on the flyweight
		/// names. Example: levels 5 and 3 put the level-5 vehicle first, and at equal level GID 900
		/// precedes GID 120.
		/// </summary>
		private int GradeFrist(SynthVehicleKey l, SynthVehicleKey r)
		{
            if (l.vehicleInst.stock.level < r.vehicleInst.stock.level)
                return 1;
            if (l.vehicleInst.stock.level > r.vehicleInst.stock.level)
                return -1;
            
            if (l.vehicleInst.stock.GID < r.vehicleInst.stock.GID)
                return 1;
            if (l.vehicleInst.stock.GID > r.vehicleInst.stock.GID)
                return -1;

            string LName = l.vehicleInst.stock.flyweight.Name;
            string RName = r.vehicleInst.stock.flyweight.Name;
            return string.Compare(LName, RName);
        }
        /// <summary>
        /// Each type comparer returns -1 when only l has its type, 1 when only r has it and 0
        /// otherwise, so ties pass to the next step of the chain.
        /// </summary>
        private int HatchSort(SynthVehicleKey l, SynthVehicleKey r)
        {
            var LEntry = l.vehicleInst.stock.flyweight;
            var REntry = r.vehicleInst.stock.flyweight;

            if (LEntry.Type.CompareTo("Hatchback") == 0 && REntry.Type.CompareTo("Hatchback") != 0)
                return -1;
            else if (LEntry.Type.CompareTo("Hatchback") != 0 && REntry.Type.CompareTo("Hatchback") == 0)
                return 1;
            return 0;
        }
        private int SportsSort(SynthVehicleKey l, SynthVehicleKey r)
        {
            var LEntry = l.vehicleInst.stock.flyweight;
            var REntry = r.vehicleInst.stock.flyweight;

            if (LEntry.Type.CompareTo("Sport") == 0 && REntry.Type.CompareTo("Sport") != 0)
                return -1;
            else if (LEntry.Type.CompareTo("Sport") != 0 && REntry.Type.CompareTo("Sport") == 0)
                return 1;
            return 0;
        }
        private int SedanSort(SynthVehicleKey l, SynthVehicleKey r)
        {
            var LEntry = l.vehicleInst.stock.flyweight;
            var REntry = r.vehicleInst.stock.flyweight;

            if (LEntry.Type.CompareTo("Sedan") == 0 && REntry.Type.CompareTo("Sedan") != 0)
                return -1;
            else if (LEntry.Type.CompareTo("Sedan") != 0 && REntry.Type.CompareTo("Sedan") == 0)
                return 1;
            return 0;
        }
        private int RVSort(SynthVehicleKey l, SynthVehicleKey r)
        {
            var LEntry = l.vehicleInst.stock.flyweight;
            var REntry = r.vehicleInst.stock.flyweight;

            if (LEntry.Type.CompareTo("RV") == 0 && REntry.Type.CompareTo("RV") != 0)
                return -1;
            else if (LEntry.Type.CompareTo("RV") != 0 && REntry.Type.CompareTo("RV") == 0)
                return 1;
            return 0;
        }
    }
}
