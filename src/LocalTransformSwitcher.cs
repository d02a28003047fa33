/*
 * Moves this object onto the target camera while a cinematic plays and returns it to its starting
 * local pose when the cinematic ends. On Play, Switch creates a new child under WeatherControl's
 * target camera at the saved local position and rotation, and FixedUpdate copies that child's
 * world pose onto this object each step. On End, Switch destroys the child, restores the saved
 * pose and disables the component, so FixedUpdate stops. This script must not share an object with
 * LocalTransformWithSpeed, which also writes the local pose.
 */
using UnityEngine;

namespace RALNEZO
{
    public class LocalTransformSwitcher : MonoBehaviour, EventManager.IHandler
    {
        private Transform myTx;
        private Vector3 initialPos;
        private Quaternion initialRot;
        /// <summary>
        /// This is the follow child created by Switch; it is null until the first cinematic plays.
        /// </summary>
        private Transform switchedTarget;

        void Start()
        {
            Evaluation.ASSERT(null == gameObject.GetComponent<LocalTransformWithSpeed>(), "[RALNEZO] cannot be with the LocalTransformWithSpeed");
            myTx = transform;
            initialPos = myTx.localPosition;
            initialRot = myTx.localRotation;
            CinematicCamActions.Register(this);
            // script 동적으로 붙다보니, Start에서 자기 자신을 Disable시킨다.
            enabled = false;
        }

        void OnDestroy()
        {
            CinematicCamActions.Unregister(this);
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent is CinematicCamActions)
            {
                CinematicCamActions castedEvent = iEvent as CinematicCamActions;
                if (castedEvent.action == Define.CinematicAction.Play)
                {
                    Switch(false);
                }
                else if (castedEvent.action == Define.CinematicAction.End)
                {
                    Switch(true);
                }
            }
        }

        void FixedUpdate()
        {
            if (null == switchedTarget)
            {
                return;
            }
            // switched target이 따라가는 것
            myTx.position = switchedTarget.position;
            myTx.rotation = switchedTarget.rotation;
        }
        
        public void Switch(bool isMainCam)
        {
            Transform target = WeatherControl.Inst.TargetCamera.transform;
            // Any earlier child is destroyed first, so repeated Play events leave only one
            // follower.
            if (null != switchedTarget)
            {
                Destroy(switchedTarget.gameObject);
            }
            // 원래 카메라로 리턴
            if (isMainCam)
            {
                enabled = false;
                myTx.localPosition = initialPos;
                myTx.localRotation = initialRot;
            }
            // 바꾸자
            else
            {
                enabled = true;
                // 새로 남길 자식
                GameObject child = new GameObject(gameObject.name + " is following this");
                switchedTarget = child.transform;
                switchedTarget.parent = target;
                switchedTarget.localPosition = initialPos;
                switchedTarget.localRotation = initialRot;
            }
        }
    }
}
