/*
 * Keeps one prototype cell per track type and hands out clones of them. Start registers for
 * weather and console events, queues nine track types, and gives Loading OnStartLoad to fetch
 * textures and prefabs and Load to build one prototype per call under the Flyweight child. Capture
 * clones a prototype and deep-copies its Cell data, and Release destroys a clone. The event
 * handlers restyle the Road renderer of every prototype.
 */
using UnityEngine;
using System.Collections.Generic;
using RALNEZO;

namespace RALNEZO
{
    public class CellFactory : MonoBehaviour, EventManager.IHandler
	{
        /// <summary>
        /// Set in Awake so PrototypeBuilder and Cell can reach the prefabs and textures, and
        /// cleared in OnDestroy.
        /// </summary>
        public static CellFactory Inst;
        
        private Dictionary<Define.Track, GameObject> cells;
        public Texture roadTex;
        public Texture outsideTex;

		public GameObject dummyCellPrefab;

		public GameObject enterGatePrefab;
		public GameObject exitGatePrefab;

        private string[] shaders = null;
        private int idx = 0;

		/// <summary>
		/// These start at opposite extremes so the first built track length becomes both bounds;
		/// PrototypeBuilder narrows them through its ref arguments.
		/// </summary>
		private float _minTrackLength = float.MaxValue;
		public float minTranckLength { get { return _minTrackLength; } }
		private float _maxTrackLength = float.MinValue;
		public float maxTranckLength { get { return _maxTrackLength; } }

		void Awake()
        {
            Inst = this;
        }

		// Use this for initialization
		private void Start () 
		{
            WeatherChanged.Register(this);
            ConsoleEvent.Register(this);

			PrepareLoad();

			Loading load = Loading.Instance();
			load.cat = Loading.Cat.Ingame;
			load.step = Loading.Step.Regist;
			// count matches the nine queued types, one Load call per prototype.
			load.count = trackTypes.Count;
			load.onStart = OnStartLoad;
			load.loader = Load;
			load.Execute();
        }

        private void OnDestroy()
        {
            WeatherChanged.Unregister(this);
            ConsoleEvent.Unregister(this);

            Inst = null;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is WeatherChanged)
            {
                // Track Geometry
                {
                    WeatherChanged weatherChanged = iEvent as WeatherChanged;

                    // Each Road takes the weather material as its shared material and carries its
                    // old texture over onto it. Setting mainTexture on a shared material changes
                    // it for every renderer that uses it.
                    foreach (var pair in cells)
                    {
                        GameObject cell = pair.Value;
                        GameObject road = cell.transform.FindChild("Road").gameObject;
                        MeshRenderer renderer = road.GetComponent<MeshRenderer>();
                        Texture original = renderer.sharedMaterial.mainTexture;
                        renderer.sharedMaterial = weatherChanged.track.material;
                        renderer.sharedMaterial.mainTexture = original;
                    }
                }
            }
            else if (iEvent is ConsoleEvent)
            {
                ConsoleEvent consoleEvent = iEvent as ConsoleEvent;

                if (consoleEvent.consoleType != Define.ConsoleAction.CommandInput)
                {
                    return;
                }

                ProcessConsoleCommand(consoleEvent.command, consoleEvent.args);
            }
        }

        private void ProcessConsoleCommand(string cmd, string[] args)
        {
            if ("track" != cmd) { return; }

            if (args == null || args.Length == 0)
            {
                return;
            }

            if (shaders == null)
            {
                shaders = new string[4];
                shaders[0] = "Reflective/Diffuse";
                shaders[1] = "Reflective/Bumped Diffuse";
                shaders[2] = "Reflective/Bumped Unlit";
                shaders[3] = "Reflective/Bumped VertexLit";
            }

            // The shader list is filled once. A track command with arguments steps idx before use,
            // so successive commands pick indices 1, 2, 3, 0 and repeat. The shader is set on the
            // shared material, so renderers sharing it change as well.
            ++idx;
            if (idx == 4) 
                idx = 0;

            // 도로.
            foreach (var pair in cells)
            {
                GameObject cell = pair.Value;
                GameObject road = cell.transform.FindChild("Road").gameObject;
                MeshRenderer renderer = road.GetComponent<MeshRenderer>();
                renderer.sharedMaterial.shader = Shader.Find(shaders[idx]);
            }
        }

        public Vector3 GetLocalPosNextCell(Define.Track type)
        {
            if (type == Define.Track.None)
            {
                return Vector3.zero;
            }

            // A type that has not been built is missing from cells, and this lookup then throws
            // KeyNotFoundException.
            GameObject obj = cells[type];
            return obj.GetComponent<Cell>().localPosOfNextCell;
        }
        
        public GameObject Capture(Define.Track type)
        {
            if (type == Define.Track.None)
            {
                return null;
            }
            
            GameObject prototype = cells[type];
            GameObject cell = GameObject.Instantiate(prototype) as GameObject;
            Cell prototypeCell = prototype.GetComponent<Cell>();
            Cell cntCell = cell.GetComponent<Cell>();

            // DeepCopyTo rebuilds the clone's track, drift data, next-cell offset and holder
            // references from the prototype.
            prototypeCell.DeepCopyTo(cntCell);
            
            return cell;
        }
        
        public void Release(GameObject cellObj)
        {
            if (null == cellObj)
            {
                return;
            }
            
            GameObject.Destroy(cellObj);
            cellObj = null;
        }

		private List<Define.Track> trackTypes = null;
		private Transform parentHolder = null;

		private void PrepareLoad()
		{
			// Splitting drift zones by direction forces drift lines to be cut on cell edges. This
			// runs before any prototype, and so before any drift track, is built.
			if(MonoSingletonUndying<Pref>.Inst.drift.buildTime.splitDriftZoneWithDirection)
			{
				MonoSingletonUndying<Pref>.Inst.drift.buildTime.cutDriftLineOnCellEdge = true;
			}

			cells = new Dictionary<Define.Track, GameObject>();

			// Prototypes are parented under the Flyweight child, which must exist.
			parentHolder = transform.Find("Flyweight");
			Evaluation.ASSERT(parentHolder);

			trackTypes = new List<Define.Track>(8);
			trackTypes.Add(RALNEZO.Define.Track.Line);
			trackTypes.Add(RALNEZO.Define.Track.ShortRight);
			trackTypes.Add(RALNEZO.Define.Track.ShortLeft);
			trackTypes.Add(RALNEZO.Define.Track.LongRight);
			trackTypes.Add(RALNEZO.Define.Track.LongLeft);
			trackTypes.Add(RALNEZO.Define.Track.LineShortRight);
			trackTypes.Add(RALNEZO.Define.Track.LineShortLeft);
			trackTypes.Add(RALNEZO.Define.Track.LineLongRight);
			trackTypes.Add(RALNEZO.Define.Track.LineLongLeft);
		}

		/// <summary>
		/// PrototypeBuilder reads dummyCellPrefab and both gate prefabs, and Cell.Start reads the
		/// two textures, so all of these must be set before the first Load.
		/// </summary>
		private void OnStartLoad()
		{
			roadTex = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Texture>(ABType.Raw_Track, 
				"Raw/Track/" + MonoSingletonUndying<Pref>.Inst.track.buildtime.trackTexture + ".psd");
			outsideTex = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<Texture>(ABType.Raw_Track, 
				"Raw/Track/" + MonoSingletonUndying<Pref>.Inst.track.buildtime.outsideTexture + ".psd");

			dummyCellPrefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System,
				"Prefab/System/Level/Cell/CellDummy.prefab");

			enterGatePrefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System,
				"Prefab/System/Level/Gate/GateEntrancePrefab.prefab");

			exitGatePrefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(ABType.Prefab_System,
				"Prefab/System/Level/Gate/GateExitPrefab.prefab");
		}

		private int Load()
		{
			// Returns 1 after building the type at the head of the queue and 0 once the queue is
			// empty, dropping the list at that point.
			if(trackTypes.Count == 0)
			{
				trackTypes = null;
				return 0;
			}

			Define.Track type = trackTypes[0];
			trackTypes.RemoveAt(0);

			BuildPrototype(type, parentHolder);

			return 1;
		}

		private void BuildPrototype(Define.Track track, Transform parent)
        {
			CellBuilder.PrototypeBuilder builder = new CellBuilder.PrototypeBuilder();

			GameObject obj = builder.Execute(track, 
				parent, ref _minTrackLength, ref _maxTrackLength);

			// Each type is built once. Adding the same type again would throw, because
			// Dictionary.Add rejects duplicate keys.
			cells.Add(track, obj);
        }
	}
}
