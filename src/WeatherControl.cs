/*
 * Applies one weather preset at a time to the scene during play. DcStart walks the hierarchy with
 * CollectEntities, which records the active Weather objects and the effect controllers, then picks
 * a random preset. SetWeather passes each stock to its controller and sets RenderSettings ambient
 * light and fog. It then records the index and raises a WeatherChanged event. Switch and the
 * console command "weather" move between presets or turn single effects off.
 */
using UnityEngine;
using System.Collections;
using RALNEZO;

namespace RALNEZO
{

	public class WeatherControl : DCIngameMonoLate, EventManager.IHandler
	{
		/// <summary>
		/// Static access point, set in Awake and cleared in OnDestroy.
		/// </summary>
		public static WeatherControl Inst;

		#region - internal control object -
		LightControl lightCon;
		HeadlightControl headlightCon;
		SkyControl skyCon;
		LandmarkControl landmarkCon;
		RainControl rainCon;
		SnowControl snowCon;
		FrostEffect frost;
		LensFlare lensFlare;
		#endregion

		#region - plain fields -
		/// <summary>
		/// Index into weathers of the preset last applied by SetWeather.
		/// </summary>
		int current;
		System.Collections.ArrayList weathers = new System.Collections.ArrayList();
		#endregion

		#region - properties -
		public Camera TargetCamera
		{
			get
			{
				if (CinematicManager.Inst.director.CamState == CAMSTATE.Photograph)
					return CinematicManager.Inst.CinematicCamera;
				else
					return Camera.main;
			}
		}

		public Weather currentWeather
		{
			get
			{
				return weathers[current] as Weather;
			}
		}
		#endregion

		#region +u Unity event

		void Awake()
		{
			Inst = this;
		}

		protected override void DcStart()
		{
			gameObject.Recursive(this.CollectEntities);

			// With int bounds, Random.Range excludes the maximum, so value falls in 0 to Count -
			// 1; at least one active Weather must exist, or weathers[0] throws.
			int value = Random.Range(0, weathers.Count);

			SetWeather(value);
			// hotfix. ambientLight color does not set. this operation sets twice.
			SetWeather(value);

			ConsoleEvent.Register(this);

			enabled = false; // no update
		}

		void OnDestroy()
		{
			ConsoleEvent.Unregister(this);

			Inst = null;
		}
		#endregion

		public void OnEvent(IEvent iEvent)
		{
			if (iEvent is ConsoleEvent)
			{
				var evt = iEvent as ConsoleEvent;
				if (evt.consoleType != Define.ConsoleAction.CommandInput) return;
				if("weather" != evt.command) return;
				// A bare "weather" command with no arguments does nothing.
				if (null == evt.args || evt.args.Length == 0) return;
			 
				string subcommand = evt.args[0];

				if ("change" == subcommand)
				{
					this.Switch();
					Console.ConsoleManager.OnSucceed(evt.command, currentWeather.gameObject.name);
				}
				else
				{
					// Each of these subcommands switches one effect off: SnowControl.Set(null)
					// deactivates its object, and the lens flare and frost components are disabled
					// directly.
					if ("rain" == subcommand)
					{
						rainCon.Set(null);
					}
					else if ("snow" == subcommand)
					{
						snowCon.Set(null);
					}
					else if("headlight" == subcommand)
					{
						headlightCon.Set(null);
					}
					else if ("lensflare" == subcommand)
					{
						lensFlare.enabled = false;
					}
					else if ("frost" == subcommand)
					{
						if (null != frost)
							frost.enabled = false;
					}
					else
						return; // cannot find

					Console.ConsoleManager.OnSucceed(evt.command, subcommand + " off");
				}
			}
		}

		public void CollectEntities(GameObject go)
		{
			Weather weather = go.GetComponent<Weather>();
			// Inactive Weather objects are skipped, and index records the list position each one
			// receives.
			if (null != weather && go.activeInHierarchy)
			{
				weather.index = weathers.Count;
				weathers.Add(weather);
			}


			// For each controller type, the last one found in the walk is kept.
			LightControl lightcon = go.GetComponent<LightControl>();
			if (null != lightcon)
			{
				lightCon = lightcon;
			}

			HeadlightControl headlightcon = go.GetComponent<HeadlightControl>();
			if(null != headlightcon)
			{
				headlightCon = headlightcon;
			}

			SkyControl skycon = go.GetComponent<SkyControl>();
			if (null != skycon)
			{
				skyCon = skycon;
			}

			LandmarkControl landmarkcon = go.GetComponent<LandmarkControl>();
			if (null != landmarkcon)
			{
				landmarkCon = landmarkcon;
			}

			RainControl raincon = go.GetComponent<RainControl>();
			if (null != raincon)
			{
				rainCon = raincon;
			}

			SnowControl snowcon = go.GetComponent<SnowControl>();
			if (null != snowcon)
			{
				snowCon = snowcon;
			}

			FrostEffect frostcon = go.GetComponent<FrostEffect>();
			if (null != frostcon)
			{
				frost = frostcon;
			}

			LensFlare lensflare = go.GetComponent<LensFlare>();
			if (null != lensflare)
			{
				lensFlare = lensflare;
			}
		}

		public void Switch()
		{
			int next = current;
			++next;
			// Wraps around: with three weathers and current 2, next becomes 3 and resets to 0.
			if (weathers.Count <= next)
				next = 0;

			SetWeather(next);
		}

		public void SetWeather(int weather)
		{
			DisableAll();

			Weather targetWeather = weathers[weather] as Weather;

			// Every preset needs all of these components, because each stock is read without a
			// null check; only frost is optional.
			lightCon.Set(targetWeather.lightInfo.stock);
			skyCon.Set(targetWeather.skyInfo.stock);
			headlightCon.Set(targetWeather.headlightInfo.stock);
			rainCon.Set(targetWeather.rainInfo.stock);
			snowCon.Set(targetWeather.snowInfo.stock);
			landmarkCon.Set(targetWeather.landmarkInfo.stock);

			if (null != frost)
				frost.enabled = targetWeather.snowInfo.stock.fronzenWindow;
			lensFlare.enabled = targetWeather.lightInfo.stock.lensFlare;

			RenderSettings.ambientLight = targetWeather.ambientInfo.stock.color;

			var fog = targetWeather.fogInfo.stock;
			{
				RenderSettings.fog = fog.enable;
				RenderSettings.fogMode = fog.mode;
				// Stock density is multiplied by 0.001: a value of 5 gives 0.005.
				RenderSettings.fogDensity = fog.density * 0.001f;
				RenderSettings.fogColor = fog.color;
				RenderSettings.fogStartDistance = fog.nearDistance;
				RenderSettings.fogEndDistance = fog.farDistance;
			}

			// current changes only after all settings are applied, so currentWeather returns the
			// old preset during the calls above.
			current = weather;

			// Listeners receive the preset name and every stock except landmark.
			var evt = WeatherChanged.Instance();
			evt.name = targetWeather.gameObject.name;
			evt.ambient = targetWeather.ambientInfo.stock;
			evt.fog = targetWeather.fogInfo.stock;
			evt.light = targetWeather.lightInfo.stock;
			evt.sky = targetWeather.skyInfo.stock;
			evt.headlight = targetWeather.headlightInfo.stock;
			evt.rain = targetWeather.rainInfo.stock;
			evt.snow = targetWeather.snowInfo.stock;
			evt.track = targetWeather.trackInfo.stock;
			evt.Execute();
		}

		public void Reset(Weather w)
		{
			// Rebuilding the list reassigns each Weather.index, so w.index is read after
			// CollectEntities and points at w's new position, as long as w is still active.
			weathers.Clear();
			gameObject.Recursive(this.CollectEntities);
			SetWeather(w.index);
			// hotfix. ambientLight color does not set. this operation sets twice.
      SetWeather(w.index);
    }

        void DisableAll()
		{
		}
	}

}
