/*
 * Plays the crash of a traffic or HUV car hit by another car. Open records the crash state from
 * the collision, runs one step and schedules Widthdraw 5 s later. Each UpdateCrash call advances
 * one fixed time step: it steers the body toward the contact direction, moves and spins it, and
 * decays speed and spin. It then calls the explosion delegate, which starts as NoExplosion and
 * becomes Explosion once the planned moment arrives. Show and Hide schedule each other to make the
 * renderers blink, and OnDisable clears the state and leaves them visible.
 */
using UnityEngine;

namespace RALNEZO
{
    public class Crasher : MonoBehaviour
    {
        /// <summary>
        /// Blink timing: renderers stay visible for test seconds and hidden for test * 0.3, so 0.3
        /// gives 0.3 s on and 0.09 s off.
        /// </summary>
        public float test = 0.3f;
        Define.Car carType;

        /// <summary>
        /// Per-crash state; Clear resets every field to its default.
        /// </summary>
        public struct Info {
            public int hitter;
            // crash state
            public float duration;
            public float crashedAt;
            public Vector3 bodyDir;
            public float bodySpeed;
            public Vector3 contactPos;

            //body move direction
            public float bodyAngular;
            public Vector3 contactDir;
            //explosion
            public bool exp;
            public float expAt;
            public float expRadius;
            public float expForce;
            public float expHeight;
            public Vector3 expPos;
            public Vector3 expLocalPos;

            public void Clear() {
                this = new Info();
            }
        }
        Info info;
        Renderer[] renders;
        Vector3 moveDir;
        Rigidbody rig;

        Delegator.VOID explosion;
		int mylayer;

        /// <summary>
        /// The layer recorded here lets OnEnable restore it after Open has moved the car to the
        /// shadow layer.
        /// </summary>
        void Awake()  {
			mylayer = this.gameObject.layer;
        }
        void OnEnable() {
			this.gameObject.SetLayerRecursive(mylayer);
			CancelInvoke();
        }
        void OnDisable() {
            // Show runs while renders is still set, so all renderers end up enabled; the final
            // CancelInvoke removes the Hide that Show has just scheduled.
            info.Clear();
            CancelInvoke("Show");
            CancelInvoke("Hide");
            Show();
            renders = null;
			CancelInvoke();
        }
        void OnDestroy() {
			CancelInvoke();
        }

        public void Open(Define.Car car,Collision col, Vector3 masCenter, Vector3 bodyDir, float expForceAmp, float expRadius, float expChance, float crashDuration,float expHeight) {
            carType = car;
			// While the player is drifting, the whole crashed car is moved to the shadow layer.
			bool shadow = PlayerStock.Inst.IsInDrift;
			
			if (shadow) {
				this.gameObject.SetLayerRecursive(MonoSingletonUndying<Layers>.Inst.shadowLayer);
			}
            // The colliding object must carry a CarStock, because its speed sets both the body
            // speed (1.1x) and the explosion force.
            CarStock playerSTK = col.gameObject.GetComponent<CarStock>();
            Vector3 colPos = col.contacts[0].point;
            info.duration = crashDuration;
            info.hitter = col.gameObject.layer;
            info.crashedAt = Time.time;
            info.bodyDir = bodyDir ;
            info.bodySpeed = playerSTK.curSpeed *1.1f;
            // Spin is 180 to 520 degrees per second. The sign is flipped when the explosion point
            // lies on the car's local negative x side.
            info.bodyAngular = Random.Range(180.0f, 520.0f);
            info.contactPos = colPos;
            // A horizontal unit vector from the contact point toward the mass centre, which the
            // move direction turns toward.
            info.contactDir = masCenter - info.contactPos;
            info.contactDir.y = 0.0f;
            info.contactDir.Normalize();
            // With expChance 0.25, the car explodes when the random value is at most 0.25, about
            // one crash in four.
            info.exp = Random.Range(0.0f, 1.0f) <= expChance ? true : false;
            info.expForce = playerSTK.curSpeed * expForceAmp;
            info.expRadius = expRadius;
            info.expPos = info.contactPos;
            info.expHeight = expHeight;
            // The explosion is planned up to 0.5 s after the crash.
            info.expAt = Time.time + Random.Range(0.0f, 0.5f);
            info.expLocalPos = transform.InverseTransformPoint(info.expPos);
            if (info.expLocalPos.x < 0.0f) {
                info.bodyAngular *= -1.0f;
            }
            moveDir = info.bodyDir;
            renders = gameObject.GetComponentsInChildren<Renderer>();
            rig = rigidbody;
            // Each Open resets the delegate, so an explosion from an earlier crash does not carry
            // over.
            explosion = new Delegator.VOID(NoExplosion);

            UpdateCrash();

            Invoke("Widthdraw", 5.0f);
        }
        public void UpdateCrash() {
            float delta = Time.fixedDeltaTime;

            //direction
            moveDir = Vector3.MoveTowards(moveDir, info.contactDir, delta);

            //position
            float curDist = info.bodySpeed * delta;
            rig.MovePosition(
                rig.position + moveDir * curDist
                );

            //angular
            Quaternion qut = Quaternion.AngleAxis(info.bodyAngular * delta, transform.up);
            rig.MoveRotation(rig.rotation * qut);

            // Each step removes delta / duration of the current value. With duration 2 and delta
            // 0.02 that is 1% per step, so a speed of 30 becomes 29.7.
            float smoothVal = 1.0f / info.duration;
            info.bodyAngular -= info.bodyAngular * smoothVal * delta;
            info.bodySpeed -= info.bodySpeed * smoothVal * delta;
            explosion();
        }
        /// <summary>
        /// Once the time is reached, the explosion point is set 2 units behind the body along
        /// moveDir and raised by expHeight. The delegate swap makes every later UpdateCrash apply
        /// the force.
        /// </summary>
        void NoExplosion() {
            if (!info.exp)
                return;
            // If the planned explosion falls after the crash ends, the car never explodes.
            if (info.crashedAt + info.duration < info.expAt)
                return;
            if (Time.time < info.expAt)
                return;
            info.expPos = rig.position - moveDir * 2.0f;
            info.expPos.y += info.expHeight;
            explosion = new Delegator.VOID(Explosion);            
        }
        void Explosion() {
            rig.AddExplosionForce(info.expForce, info.expPos, info.expRadius);
        }
        public void Trace() {
            Dev.Break();
        }
        /// <summary>
        /// Hands the car back to the HUV or traffic manager; any other car type hits the assertion.
        /// </summary>
        public void Widthdraw() {
            if (carType == Define.Car.HUV)
                HUVManager.Inst.WithDraw(gameObject);
            else if (carType == Define.Car.Traffic)
                TrafficManager.Inst.WithDraw(gameObject);
            else
                Evaluation.ASSERT(false);
        }
        /// <summary>
        /// Show and Hide invoke each other, so one call starts a blink that runs until the invokes
        /// are cancelled or renders is null.
        /// </summary>
        public void Show() {
            if (renders == null)
                return;
            foreach (Renderer render in renders)
            {
                render.enabled = true;
            }
            Invoke("Hide", test);
        }
        public void Hide() {
            if (renders == null)
                return;
            foreach (Renderer render in renders)
            {
                render.enabled = false;
            }
            Invoke("Show", test * 0.3f);
        }
    }   
}
