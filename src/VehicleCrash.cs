/*
 * Plays a scripted crash for an HUV or traffic car after a collision. Open records how the car
 * will slide, spin and possibly explode. FixedUpdate then drives the rigidbody with MovePosition
 * and MoveRotation, steering toward the push-away direction and decaying speed and spin over the
 * crash duration. The explosion delegate starts as a check and switches to applying explosion
 * force on every step once the explosion time arrives. Five seconds after Open, Widthdraw hands
 * the car back to its manager and removes the component. FixedUpdate relies on rig and explosion
 * set by Open, so Open has to follow Create before the next physics step.
 */
using UnityEngine;

namespace RALNEZO
{
    public class VehicleCrash : MonoBehaviour, EventManager.IHandler
    {
        public struct Info
        {
            public int hitter;
            public float duration;
            public float crashedAt;

            public Vector3 bodyDir;
            public float bodySpeed;

            public Vector3 contactPos;
            public float bodyAngular;
            public Vector3 contactDir;

            public bool exp;
            public float expAt;
            public float expRadius;
            public float expForce;
            public float expHeight;
            public Vector3 expPos;
            public Vector3 expLocalPos;

            public void Clear()
            {
                // Assigning a fresh struct resets every field to its default in one step.
                this = new Info();
            }
        }

        Define.Car carType;
        private Info info;
        private Renderer[] renders;

        private Vector3 moveDir;
        private Rigidbody rig;
        private Delegator.VOID explosion;

        /// <summary>
        /// The layer captured at Awake is restored on each OnEnable, which undoes the shadow layer
        /// Open may set.
        /// </summary>
        private int mylayer = 0;
        RigidbodyConstraints rc;

        public float test = 0.3f;

        public static VehicleCrash Get(GameObject go)
        {
            return Create(go);
        }

        public static VehicleCrash Create(GameObject go)
        {
            VehicleCrash vc = go.GetComponent<VehicleCrash>();
            if (null == vc)
            {
                vc = go.AddComponent<VehicleCrash>();
            }
            vc.enabled = true;

            return vc;
        }

        public static void Disable(GameObject go)
        {
            VehicleCrash vc = go.GetComponent<VehicleCrash>();
            if (null != vc)
            {
                vc.enabled = false;
            }
        }
        void Awake()
        {
            mylayer = gameObject.layer;
            GameOver.Register(this);
        }
        void OnEnable()
        {
            Utility.SetLayerRecursive(gameObject, mylayer);

            // Constraints are saved and cleared so the crash can spin freely; OnDisable puts them
            // back.
            rc = rigidbody.constraints;
            rigidbody.constraints = RigidbodyConstraints.None;

            CancelInvoke();
        }
        void OnDisable()
        {
            rigidbody.constraints = rc;

            info.Clear();
            CancelInvoke("Show");
            CancelInvoke("Hide");
            // Show turns the renderers back on but also schedules Hide, and the final CancelInvoke
            // removes that call.
            Show();
            renders = null;

            CancelInvoke();
        }
        void OnDestroy()
        {
            CancelInvoke();
            GameOver.Unregister(this);
        }
        public void Open(Define.Car car, Collision col, Vector3 masCenter, Vector3 bodyDir, float expForceAmp, float expRadius, float expChance, float crashDuration, float expHeight)
		{
            carType = car;

            // While the player is drifting, the crashed car is moved onto the shadow layer,
            // together with all its children.
            bool shadow = PlayerStock.Inst.IsInDrift;

            if(shadow)
            {
                Utility.SetLayerRecursive(gameObject, MonoSingletonUndying<Layers>.Inst.shadowLayer);
			}

            // The colliding object must carry a CarStock, since its speed sets both the slide
            // speed (×1.1) and the explosion force.
            CarStock cs = col.gameObject.GetComponent<CarStock>();

            Vector3 colPos = col.contacts[0].point;

            // The lower bound of 0.1 keeps 1 / duration in FixedUpdate finite.
            info.duration = Mathf.Clamp(crashDuration, 0.1f, 9999f);
            info.hitter = col.gameObject.layer;
            info.crashedAt = Time.time;
            info.bodyDir = bodyDir;
            info.bodySpeed = cs.curSpeed * 1.1f;
            info.bodyAngular = UnityEngine.Random.Range(180f, 520f);
            info.contactPos = colPos;
            // This is a horizontal unit vector from the contact point toward masCenter, so the car
            // is pushed away from where it was hit.
            info.contactDir = masCenter - info.contactPos;
			info.contactDir.y = 0;
			info.contactDir.Normalize();
            // The float Random.Range includes both ends, so an expChance of 1 always explodes and
            // 0 almost never does.
            info.exp = ((UnityEngine.Random.Range(0f, 1f) <= expChance) ? true : false);
            info.expForce = (cs.curSpeed * expForceAmp);
            info.expRadius = expRadius;
            info.expPos = info.contactPos;
            info.expHeight = expHeight;
            info.expAt = Time.time + UnityEngine.Random.Range(0f, 0.5f);

#region 폭발 이펙트의 위치가 부서지는 각도에 따라 왼쪽에 있으면 오른쪽으로 징그럽게 도는 현상을 막기 위해
            info.expLocalPos = transform.InverseTransformPoint(info.expPos);

            // When the contact lies on the car's local left (x < 0), the spin direction is
            // reversed.
            if (info.expLocalPos.x < 0f)
            {
                info.bodyAngular *= -1f;
            }
#endregion

			moveDir = info.bodyDir;
            renders = gameObject.GetComponentsInChildren<Renderer>();
            rig = rigidbody;
            explosion = NoExplosion;

            Invoke("Widthdraw", 5f);
        }

        public void FixedUpdate()
        {
            float dt = Time.fixedDeltaTime;

            // MoveTowards shifts the vector by at most dt per step, so the heading blends toward
            // contactDir at about one unit per second.
            moveDir = Vector3.MoveTowards(moveDir, info.contactDir, dt);

            float move = info.bodySpeed * dt;

            rig.MovePosition(rig.position + (moveDir * move));
			Quaternion turn = Quaternion.AngleAxis(info.bodyAngular * dt, transform.up);
			rig.MoveRotation(rig.rotation * turn);

            // Each step removes dt / duration of the current speed and spin. For example, with
            // duration 2 and dt 0.02, 1% is removed per step, roughly an exponential decay with
            // time constant duration.
            float eq = 1f / info.duration;
            info.bodyAngular -= (info.bodyAngular * eq) * dt;
            info.bodySpeed -= (info.bodySpeed * eq) * dt;

            explosion();
        }

        public void OnEvent(IEvent iEvent)
        {
            if (iEvent as GameOver != null)
            {
                Destroy(this);
            }
        }

        void NoExplosion()
        {
            if (!info.exp)
            {
                return;
            }
            // expAt is at most 0.5 s after the crash, so this cancels the explosion only when
            // duration is shorter than that delay.
            if ((info.crashedAt + info.duration) < info.expAt)
            {
                return;
            }
            if (Time.time < info.expAt)
            {
                return;
            }

            // The blast point is set 2 units behind the direction of travel and raised by
            // expHeight. After the swap, force is applied on every later physics step.
            info.expPos = rig.position - moveDir * 2f;
            info.expPos.y += info.expHeight;
            explosion = Explosion;
        }

        void Explosion()
        {
            rig.AddExplosionForce(info.expForce, info.expPos, info.expRadius);
        }

        public void Trace()
        {
            Dev.Break();
        }

        public void Widthdraw()
        {
            // Only HUV and Traffic cars can be withdrawn; any other type fails the assertion. The
            // component is then destroyed.
            if (Define.Car.HUV == carType)
            {
                HUVManager.Inst.WithDraw(gameObject);
            }
            else if (Define.Car.Traffic == carType)
            {
                TrafficManager.Inst.WithDraw(gameObject);
            }
            else
            {
                Evaluation.ASSERT(false);
            }
            Destroy(this);
        }

        /// <summary>
        /// Show and Hide call each other to blink the car: it is visible for test seconds and
        /// hidden for test × 0.3. With the default 0.3 that is 0.3 s on and 0.09 s off.
        /// </summary>
        public void Show()
        {
            if (null == renders)
            {
                return;
            }

            foreach (Renderer r in renders)
            {
                r.enabled = true;
            }

            Invoke("Hide", test);
        }

        public void Hide()
        {
            if (null == renders)
            {
                return;
            }

            foreach (Renderer r in renders)
            {
                r.enabled = false;
            }

            Invoke("Show", test * 0.3f);
        }
    }
}
