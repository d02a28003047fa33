/*
 * Handles the "test" console command for merge and boost experiments. "merge" turns off the
 * traffic and HUV debug options and raises both straight-count limits. It then repeatedly collects
 * the building meshes of every Cell, merges them through Utility.Merge, logs the timing and
 * deactivates the LODControl objects. "boost on" and "boost off" fire BoostStart and BoostEnd. The
 * merge runs on a repeating Invoke whose period is kept in repeatRate so that Merge can log it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RALNEZO.Console
{
    public class CmdTest : MonoBehaviour, ConsoleManager.ICommand
    {
        /// <summary>
        /// Seconds between Merge calls, taken from args[1] of "merge" and written to each timing
        /// log.
        /// </summary>
        private float repeatRate = 0.0f;
        void Start()
        {
            ConsoleManager.Inst.Register(this);
        }

        public List<string> GetCommandLine()
        {
            string tag = "test";
            return new List<string>() {     
                string.Format("{0} < merge > < time >", tag),
                string.Format("{0} < boost > < on > < RectCount > < minSpeed > < maxSpeed >", tag),
                string.Format("{0} < boost > < off >", tag),
            };
        }

        public bool Execute(string command, string[] args)
        {
            if (command != "test")
                return false;

            if (args.Length < 2)
            {
                ConsoleManager.OnFailed(command, "Invalid Arguments");
                return true;
            }

            if (args[0] == "merge")
            {
                Pref.Inst.debug.enableTraffic = false;
                Pref.Inst.debug.enableHUV = false;
                // Both straight-count limits are set to 100 before merging starts.
                Pref.Inst.cellCombine.minStraightCount = 100;
                Pref.Inst.cellCombine.maxStraightCount = 100;

                // Cancelling first makes a second "test merge" replace the earlier repeat instead
                // of adding another. For example, "test merge 2" followed by "test merge 5" leaves
                // only the 5-second repeat.
                CancelInvoke();
                repeatRate = Convert.ToSingle(args[1]);
                InvokeRepeating("Merge", 0.0f, repeatRate);
            }
            else if (args[0] == "boost" && args[1] == "off")
            {
                BoostEnd evt = BoostEnd.Instance();
                evt.Execute();
            }
            else if (args[0] == "boost" && args[1] == "on")
            {
                // Only the number of arguments is checked. The values after "on" are not read by
                // this branch.
                if (args.Length < 5)
                {
                    ConsoleManager.OnFailed(command, "Invalid Arguments");
                    return true;
                }

                BoostStart evt = BoostStart.Instance();
                evt.Execute();
            }

            // Unmatched input such as "test foo 1" also reaches this line and reports success
            // without doing anything.
            ConsoleManager.OnSucceed(command);
            return true;
        }

        /// <summary>
        /// Collects the mesh objects under each cell's "BuildingHolder" child. Cells without meshes
        /// are skipped without a log line, and each other cell logs its mesh count.
        /// </summary>
        private GameObject[] GetMeshObject(Cell[] cell)
        {
            List<GameObject> meshList = new List<GameObject>();
            for(int i=0;i<cell.Length;i++)
            {
                Transform holder = cell[i].gameObject.transform.Find("BuildingHolder");
                MeshFilter[] meshArray = holder.GetComponentsInChildren<MeshFilter>();
                if (0 == meshArray.Length)
                    continue;
                Dev.Log.Warning("Cell Name : " + cell[i].name + ", Mesh Count : " + meshArray.Length);
                for(int j=0;j<meshArray.Length;j++)
                    meshList.Add(meshArray[j].gameObject);
               
            }
            GameObject[] meshObjects = new GameObject[meshList.Count];
            for(int i=0;i<meshList.Count;i++)
                meshObjects[i] = meshList[i];
            return meshObjects;
        }

        private void Merge()
        {
            float startTime = Time.realtimeSinceStartup;
            // The cells are looked up again on every call, so cells added between repeats are
            // included.
            Cell[] cell = FindObjectsOfType(typeof(Cell)) as Cell[];
            GameObject[] meshObjects = GetMeshObject(cell);
            // With nothing to merge, this returns before the timing log and before any LOD objects
            // are hidden.
            if (0 == meshObjects.Length)
                return;

            List<GameObject> mergeObject = Utility.Merge(meshObjects);
            Dev.Log.Warning("merge Count : " + mergeObject.Count);

            // The elapsed real time covers the search and the merge, but not SetBuildingHolder.
            float endtime = Time.realtimeSinceStartup - startTime;
            Dev.Log.Warning(string.Format(" ===================== invokeTime : {0}, end Time : {1} ===========================", repeatRate, endtime));
            SetBuildingHolder(cell);
        }

        /// <summary>
        /// Deactivates every object that carries LODControl under each cell's BuildingHolder.
        /// GetComponentsInChildren skips inactive objects by default, so later runs find only
        /// objects that are still active.
        /// </summary>
        private void SetBuildingHolder(Cell[] cell)
        {
            for(int i=0;i<cell.Length;i++)
            {
                Transform holder = cell[i].gameObject.transform.Find("BuildingHolder");

                LODControl[] lodArray = holder.GetComponentsInChildren<LODControl>();
                for(int j=0;j<lodArray.Length;j++)
                {
                    lodArray[j].gameObject.SetActive(false);
                }
            }
        }
    }
}
