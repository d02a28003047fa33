/*
 * Steers an AI car sideways to get out of the way of other cars. Each Update scans a sphere ahead
 * along the car's cell for cars on the player, traffic, HUV and friend layers. Each layer's
 * ReactionType says whether to ignore a car, treat it as a possible blocker or treat it as an
 * attacker to make room for. IsBlocked sweeps a sphere along the other car's motion relative to
 * this one. A chosen dodge sets shiftDist to half a lane width, which Update then works off a
 * fraction at a time. The component needs a CarStock on the same object for lane, cell and
 * per-step movement, and it destroys itself on GameOver.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class Reactor : MonoBehaviour, EventManager.IHandler
    {
        public struct Reaction
        {
            public ReactionType player;
            public ReactionType huv;
            public ReactionType traffic;
            public ReactionType friend;
        }
        public enum ReactionType
        {
            Ignore,
            Avoid,
            Attack,
        }

        /// <summary>
        /// Reaction is a struct whose fields default to Ignore, the enum's zero value. A Reactor
        /// added through Get ignores everything until Create fills these in.
        /// </summary>
        public Reaction reaction = new Reaction();
        /// <summary>
        /// Remaining sideways offset in world units along tx.right; positive means right.
        /// </summary>
        public float shiftDist = 0f;
        public float shiftSpeed = 5f;

        private Transform tx;
        private CarStock mStock;

        /// <summary>
        /// The scan sphere is centred lookDistance ahead along the cell with radius lookRadius, so
        /// with 10 and 25 it reaches 35 ahead and 15 behind. reactionTime is how many seconds of
        /// relative motion IsBlocked tests, and colRadius is its sweep radius.
        /// </summary>
        private float lookDistance = 10f;
        private float lookRadius = 25f;
        private float reactionTime = 0.5f;
        private float colRadius = 2f;

        private Vector3 prevPos = Vector3.zero;

        public static Reactor Get(GameObject go)
        {
            Reactor r = go.GetComponent<Reactor>();
            if (null == r)
            {
                r = go.AddComponent<Reactor>();
            }
            return r;
        }

        public static Reactor Create(GameObject go, ReactionType huv, ReactionType traffic, ReactionType player, ReactionType friend)
		{
            Reactor r = go.GetComponent<Reactor>();
            if (null == r)
            {
                r = go.AddComponent<Reactor>();
            }
            r.enabled = true;

            r.reaction.huv = huv;
            r.reaction.traffic = traffic;
            r.reaction.player = player;
            r.reaction.friend = friend;

            return r;
        }

        public static void Disable(GameObject go)
        {
            Reactor r = go.GetComponent<Reactor>();
            if (null != r)
            {
                r.enabled = false;
            }
        }

        Vector2 sight;
        int i = 0;

        void Awake()
        {
            tx = transform;
            mStock = gameObject.GetComponent<CarStock>();
            GameOver.Register(this);
        }
        void OnDestroy()
        {
            GameOver.Unregister(this);
        }
        void Update()
        {
            // Paused frames are skipped. This also keeps IsBlocked, which divides by
            // Time.deltaTime, from running with a zero step.
            if (Time.deltaTime == 0f)
            {
                return;
            }

            // On the first frame prevPos is seeded from the current position, so the debug trail
            // does not start at the origin.
            if (i == 0)
            {
                prevPos = transform.position;
            }

            i++;

            Dev.Draw.Line(transform.position, prevPos, i % 2 == 0 ? Color.white : Color.blue, 10f);

            prevPos = transform.position;

            LookArround();

            // LookArround runs first, so a dodge chosen this frame starts moving at once.
            // Leftovers under 0.1 are snapped to zero.
            if (Mathf.Abs(shiftDist) < 0.1f)
            {
                shiftDist = 0f;
                return;
            }

            // Each frame removes the fraction dt × shiftSpeed. For example, 1.75 × 0.02 × 5 =
            // 0.175 moved, leaving 1.575, so the remaining distance shrinks by 10% per such frame.
            float amp = shiftDist * Time.deltaTime * shiftSpeed;
            Vector3 shift = tx.right * amp;
            shiftDist -= amp;
            tx.position += shift;
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent as GameOver != null)
            {
                Destroy(this);
            }
        }
        void LookArround()
        {
            Layers lys = MonoSingletonUndying<Layers>.Inst;
            int dodgable = lys.playerMask | lys.trafficMask | lys.HUVMask | lys.friendMask;

            Vector3 lookPos = mStock.cell.ParallelMove(tx.position, lookDistance);
            Collider[] cols = Physics.OverlapSphere(lookPos, lookRadius, dodgable);

            Dev.Draw.Circle(lookPos, lookRadius, Color.white);

            if (cols.Length == 0)
            {
                return;
            }

            // Lane indices run from 0 to laneCount*2 - 1, and a missing neighbour counts as
            // blocked from the start. With laneCount 2, lane 3 has right = 4, so rightBlock starts
            // true. Lane 0 has left = -1, so overLeft starts true.
            int lane = mStock.laneNum;
            int left = lane - 1;
            int right = lane + 1;

            bool sameBlock = false;
            bool rightBlock = false;

            bool overLeft = false;

            if (left < 0)
            {
                overLeft = true;
            }

            if ((MonoSingletonUndying<Pref>.Inst.track.buildtime.laneCount * 2) <= right)
			{
                rightBlock = true;
            }

            CarStock attacker = null;
            for (int i = 0; i < cols.Length; ++i)
            {
                var col = cols[i];
                GameObject go = col.gameObject;

                // Colliders are traced to their car root through AccessToRoot. Anything without
                // AccessToRoot or CarStock is skipped, and so is this car itself.
                AccessToRoot item = go.GetComponent<AccessToRoot>();
                if (null == item)
                {
                    continue;
                }

                CarStock other = item.root.GetComponent<CarStock>();
                if (null == other)
                {
                    continue;
                }
                if (mStock.GetInstanceID() == other.GetInstanceID())
                {
                    continue;
                }
                ReactionType rt = GetReactionType(other.gameObject.layer);

				if (rt == ReactionType.Ignore)
				{
					continue;
				}
                // An attacker only records who to make room for (the last one found wins) and
                // never marks a lane as blocked.
                if (rt == ReactionType.Attack)
                {
                    attacker = other;
                    continue;
                }

                int lane2 = other.laneNum;

                // Avoid-type cars mark their lane blocked only when they are in this car's lane or
                // a neighbouring lane. Cars further away are not considered.
                if (lane2 == lane)
                {
                    Dev.Draw.Line(tx.position, go.transform.position, Color.blue);
                    sameBlock |= IsBlocked(other);
                }
                else if (lane2 == right)
                {
                    Dev.Draw.Line(tx.position, go.transform.position, Color.blue);
                    rightBlock |= IsBlocked(other);
                }
                else if (lane2 == left)
                {
                    Dev.Draw.Line(tx.position, go.transform.position, Color.blue);
                    overLeft |= IsBlocked(other);
                }
			}

            // If the attacker's side is blocked, or it is not in a neighbouring lane, control
            // falls through to ordinary avoidance below.
            if (null != attacker)
            {
                // attacker 가 같은 레인에 있고 같은 레인이 막혀 있지 않으면 다른 레인으로 비켜 줄 필요가 없다.
                int attackerLane = attacker.laneNum;
                if (attackerLane == lane)
                {
                    if (false == sameBlock)
                    {
                        return;
                    }
                }
                // attacker 가 오른쪽 레인에 있고 오른쪽 레인이 막혀 있지 않다면 오른쪽으로 비켜 준다.
                else if (attackerLane == right)
                {
                    if (false == rightBlock)
                    {
                        SetDodge(true);
                        return;
                    }
                }
                // attacker 가 왼쪽 레인에 있고 왼쪽 레인이 막혀 있지 않다면 왼쪽으로 비켜 준다.
                else if (attackerLane == left)
                {
                    if(false == overLeft)
                    {
                        SetDodge(false);
                        return;
                    }
                }
            }

            // A dodge happens only when this car's own lane is blocked, and not when both sides
            // are blocked too.
            if (false == sameBlock)
            {
                return;
            }

            if (rightBlock & overLeft)
            {
                return;
            }

            // The open side is preferred. When both sides are open, the car keeps the direction of
            // a shift already in progress, otherwise it flips a coin. Random.Range with ints
            // excludes the max, so tmp is 0 or 1.
            if (rightBlock)
            {
                SetDodge(false);
            }
            else if (overLeft)
            {
                SetDodge(true);
            }
            else if (0.01f < Mathf.Abs(shiftDist))
            {
                bool toRight = ((0f < shiftDist) ? true : false);
                SetDodge(toRight);
            }
            else
			{
                int tmp = UnityEngine.Random.Range(0, 2);
                bool toRight = (tmp == 0);
                SetDodge(toRight);
            }
        }

        /// <summary>
        /// Maps a layer to its reaction and returns Ignore for any other layer. If two layer
        /// indices were equal, the first match would win.
        /// </summary>
        ReactionType GetReactionType(int otherLayer)
        {
            if (otherLayer == MonoSingletonUndying<Layers>.Inst.HUVLayer)
            {
                return reaction.huv;
            }
            else if (otherLayer == MonoSingletonUndying<Layers>.Inst.trafficLayer)
            {
                return reaction.traffic;
            }
            else if (otherLayer == MonoSingletonUndying<Layers>.Inst.playerLayer)
            {
                return reaction.player;
            }
            else if (otherLayer == MonoSingletonUndying<Layers>.Inst.friendLayer)
            {
                return reaction.friend;
            }

            return ReactionType.Ignore;
        }
        /// <summary>
        /// Replaces any remaining shift rather than adding to it. For example, laneWidth 3.5 gives
        /// ±1.75, which is half a lane per dodge.
        /// </summary>
        void SetDodge(bool toRightSide)
        {
            float width = MonoSingletonUndying<Pref>.Inst.track.buildtime.laneWidth;
            float half = width * 0.5f;

            // Left is minus : Origin right is plus
            if (toRightSide)
            {
                shiftDist = half;
            }
            else
            {
                shiftDist = -half;
            }
        }
		bool IsBlocked(CarStock otherCar)
		{
            // Velocities are rebuilt from the per-step world displacement in CarStock.worldDelta.
            // For example, this car at 30 and the other at 20 in the same direction gives a
            // relative -10, and × 0.5 s = 5 units back toward this car.
            Vector3 mine = mStock.worldDelta / Time.deltaTime;
            Vector3 other = otherCar.worldDelta / Time.deltaTime;
            // 내 기준 상대 차량의 속도 벡터
            Vector3 vecSpeedOther = other - mine;

            // 나와 상대 차량을 충돌지점으로 이동 시켜주는 벡터 = 속도벡터 * 반응시간
            Vector3 vecMoveToWarning = (vecSpeedOther * reactionTime);

            // 자동차 그룹 레이어.
            int autoLayer = 1 << (gameObject.layer);

            Dev.Draw.Circle(otherCar.transform.position, colRadius, Color.yellow);
            Dev.Draw.Circle(otherCar.transform.position + vecMoveToWarning, colRadius, Color.blue);
            Dev.Draw.Line(otherCar.transform.position, otherCar.transform.position + vecMoveToWarning, Color.yellow);

            // 이동 시켜준 위치에서 부딪히는 것이 있는지 캐스트.
            RaycastHit[] rits = Physics.SphereCastAll(otherCar.transform.position, colRadius, vecMoveToWarning.normalized, vecMoveToWarning.magnitude, autoLayer);

            if (null == rits || rits.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < rits.Length; ++i)
            {
                RaycastHit rhit = rits[i];

                AccessToRoot atr = rhit.collider.gameObject.GetComponent<AccessToRoot>();
                if (null == atr)
                {
                    continue;
                }

                // A hit counts only if its root is this very object; other cars on the same layer
                // do not block.
                if (atr.root.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                {
                    Dev.Draw.Line(tx.position, otherCar.transform.position, Color.red);
                    return true;
                }
            }
            return false;
		}
    }
}
