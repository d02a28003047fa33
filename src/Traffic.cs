using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// A traffic car (the TrafficCar prefab), pooled by TrafficManager: once deployed it follows
	/// its lane (back along the road on the oncoming lanes), dodges other cars and hums; hit by
	/// the player or a friend, it crashes and goes back to the pool.
	/// </summary>
	public class Traffic : MonoBehaviour
	{
		TrafficStock stock;
		Effect engineSfx;
		bool honked;

		void Awake()
		{
			stock = GetComponent<TrafficStock>();
			Evaluation.ASSERT(stock);
		}

		void OnDestroy()
		{
			if (null != engineSfx)
			{
				engineSfx.Stop();
				MonoSingleton<FXManager>.Inst.Release(engineSfx);
				engineSfx = null;
			}
		}

		/// <summary>
		/// Puts the body model under Geometry/Body, like the other cars.
		/// </summary>
		public void SetGeomBody(GameObject geom, string prefName)
		{
			Transform placeholder = transform.Find("Geometry/Body");
			Evaluation.ASSERT(placeholder);
			geom.SetParent(placeholder);

			Utility.SetTriggerColliderRootAccessor(gameObject, geom);
			stock.UpdateBounds();
			stock.PrefabName = prefName;
		}

		/// <summary>
		/// Runs once the car stands in its lane, active.
		/// </summary>
		public void OnDeploy()
		{
			if (stock.reverseDrive)
			{
				InverseParallelMove.Create(gameObject);
			}
			else
			{
				ParallelMove.Create(gameObject);
			}
			Reactor.Create(gameObject, Reactor.ReactionType.Avoid, Reactor.ReactionType.Avoid, Reactor.ReactionType.Avoid, Reactor.ReactionType.Avoid);

			if (null == engineSfx)
			{
				EffectInput input = new EffectInput();
				input.Init();
				input.owner.Target = transform;
				input.location = Define.Attachement.Root;
				input.managed = true;
				input.followOwner = true;
				engineSfx = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.TRAFFIC_ENGINE);
				engineSfx.Open(input);
			}
			engineSfx.Play();

			// some drivers honk once at the player coming close
			honked = Random.value >= MonoSingletonUndying<Pref>.Inst.traffic.honkChance;
		}

		public void OnWithdraw()
		{
			ParallelMove.Disable(gameObject);
			InverseParallelMove.Disable(gameObject);
			Reactor.Disable(gameObject);
			VehicleCrash.Disable(gameObject);
			if (null != engineSfx)
			{
				engineSfx.Stop();
			}
		}

		void FixedUpdate()
		{
			if (honked || null == Player.Inst)
			{
				return;
			}
			if ((Player.Inst.transform.position - transform.position).sqrMagnitude < Mathf.Pow(MonoSingletonUndying<Pref>.Inst.traffic.reactionDist, 2f))
			{
				honked = true;
				FX honk = FXFactory.CREATE(Define.FxType.TrafficHonk, true, true);
				if (null != honk)
				{
					honk.transform.position = transform.position;
				}
			}
		}

		void OnCollisionEnter(Collision col)
		{
			Layers layer = MonoSingletonUndying<Layers>.Inst;
			int collided = col.gameObject.layer;
			if (stock.dead || (collided != layer.playerLayer && collided != layer.friendLayer))
			{
				return;
			}

			stock.dead = true;
			OnWithdraw();

			FX fx = FXFactory.CREATE(Define.FxType.HitVehicle, true, true);
			if (null != fx)
			{
				fx.transform.position = col.contacts[0].point;
				fx.transform.rotation = transform.rotation;
			}

			VehicleCrash crash = VehicleCrash.Create(gameObject);
			crash.Open(Define.Car.Traffic, col, rigidbody.worldCenterOfMass, transform.forward, 9000.0f, 5.0f, 1.0f, 2.5f, 0.0f);
		}
	}
}
