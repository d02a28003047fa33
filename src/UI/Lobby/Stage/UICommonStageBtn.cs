/*
 * Raises a StageButtonEvent with the action set in the inspector. The two close-dialog actions are
 * rewritten into an open action for whichever world, normal or event, UIWorld last showed.
 */
using UnityEngine;
using RALNEZO.UI.Lobby.Stage.World;

namespace RALNEZO.UI.Lobby.Stage
{
    public class UICommonStageBtn : MonoBehaviour
    {
        public Define.StageAction action;

        void Awake()
        {
            // The action must be set to something other than None; the object name is passed to
            // the assert.
            Evaluation.ASSERT(Define.StageAction.None != action, this.gameObject.name );
        }

        public void OnClick()
        {
            StageButtonEvent evt = StageButtonEvent.Instance();
            evt.action = action;
            // For example, CloseNationDialog while the event world is current becomes
            // OpenEventWorld, and CloseEquiqDialog becomes OpenEventNation.
            if ( action == Define.StageAction.CloseNationDialog )
            {
                if ( UIWorld.CurrentWorldIsEvent == false )
                {
                    evt.action = Define.StageAction.OpenNormalWorld;
                }
                else
                {
                    evt.action = Define.StageAction.OpenEventWorld;
                }
            }
            else if ( action == Define.StageAction.CloseEquiqDialog )
            {
                if ( UIWorld.CurrentWorldIsEvent == false )
                {
                    evt.action = Define.StageAction.OpenNormalNation;
                }
                else
                {
                    evt.action = Define.StageAction.OpenEventNation;
                }
            }

            Dev.Log.Warning("STAGETEST event " + evt.action + " send");
            evt.Execute();
        }
    }
}
