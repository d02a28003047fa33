/*
 * Asks the loading controller to load asset bundles, then polls each frame until ABManager exists
 * and reports every bundle loaded, and then moves to StartNet. The wait has no timeout.
 */
using UnityEngine;
using System.Collections;
using RALNEZO;
using RALNEZO.Android;

namespace RALNEZO.FSM
{
    public class LoadABScene : IFSM
    {
        public static LoadABScene Inst = null;

        void Awake()
        {
            Inst = this;
        }

        override protected void Open()
        {
            base.Open();
            LoadingCon.Inst.LoadAB();
            StartCoroutine(WaitAB());
        }

        override protected void Close()
        {
            base.Close();
        }
        
        System.Collections.IEnumerator WaitAB()
        {
            // ABManager.INST can still be null right after LoadAB, so its existence is checked
            // before isAllLoaded is read.
            while (null == ABManager.INST)
            {
                yield return null;
            }

            while (false == ABManager.INST.isAllLoaded)
            {
                yield return null;
            }

            Debug.Log("LoadABScene GoToNext");
            GoToNext();
        }

        void GoToNext()
        {
            IFSM.ChangeTo(StartNet.Inst);
        }
    }
}
