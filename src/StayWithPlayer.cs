/*
 * Keeps a car near the player by switching CarStock's boost. Each FixedUpdate measures the
 * player's position in this car's frame and this car's position in the player's frame. The car
 * boosts when the player is more than playerOnMyFront ahead, and cancels the boost when it is more
 * than playerOnMyBackward ahead of the player. Between the two thresholds the boost state is left
 * as it is. For example, with 30 and 10, a player 40 ahead triggers boost, and being 15 ahead of
 * the player cancels it.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class StayWithPlayer : MonoBehaviour, EventManager.IHandler
    {
        private CarStock mStock;
        private Transform tx;
        private Transform playerTx;

        private float playerOnMyFront;
        private float playerOnMyBackward;

        /// <summary>
        /// Unlike Create, Get neither enables the component nor sets the thresholds.
        /// </summary>
        public static StayWithPlayer Get(GameObject go)
        {
            StayWithPlayer mtod = go.GetComponent<StayWithPlayer>();
            if (null == mtod)
            {
                mtod = go.AddComponent<StayWithPlayer>();
            }

            return mtod;
        }

        public static StayWithPlayer Create(GameObject go, float playerOnMyFront, float playerOnMyBackward)
        {
            StayWithPlayer mtod = go.GetComponent<StayWithPlayer>();
            if (null == mtod)
            {
                mtod = go.AddComponent<StayWithPlayer>();
            }
            mtod.enabled = true;

            mtod.playerOnMyFront = playerOnMyFront;
            mtod.playerOnMyBackward = playerOnMyBackward;

            return mtod;
        }

        public static void Disable(GameObject go)
        {
            StayWithPlayer mtod = go.GetComponent<StayWithPlayer>();
            if (null != mtod)
            {
                mtod.enabled = false;
            }
        }

        void Awake()
        {
            tx = transform;
            mStock = tx.GetComponent<CarStock>();
            // PlayerStock.Inst must exist when this component is added.
            playerTx = PlayerStock.Inst.transform;
            GameOver.Register(this);
        }

        void OnDestroy()
        {
            GameOver.Unregister(this);
        }

        void FixedUpdate()
        {
            var fromPlayer = tx.InverseTransformPoint(playerTx.position);
            var fromThis = playerTx.InverseTransformPoint(tx.position);

            if (playerOnMyFront < fromPlayer.z || fromThis.z < -playerOnMyFront)
            {
                mStock.InstancBoost();
            }
            else if (fromPlayer.z < -playerOnMyBackward || playerOnMyBackward < fromThis.z)
            {
                mStock.BoostCancel();
            }
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent as GameOver != null)
            {
                Destroy(this);
            }
        }

    }
}
