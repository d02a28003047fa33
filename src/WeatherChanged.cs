/*
 * A pooled event that carries a weather preset's name and the stock of each of its parts. Instance
 * takes one from the pool and clears it, the sender fills the fields, and Execute notifies the
 * handlers registered for this type before clearing it and returning it to the pool.
 */
namespace RALNEZO
{
	/// <summary>
	/// A new weather preset is in place; each field is the stock of one of its parts.
	/// </summary>
	public class WeatherChanged : IEvent
	{
		public string name;
		public WeatherAmbient.Stock ambient;
		public WeatherFog.Stock fog;
		public WeatherLight.Stock light;
		public WeatherSky.Stock sky;
		public WeatherHeadLight.Stock headlight;
		public WeatherRain.Stock rain;
		public WeatherSnow.Stock snow;
		public WeatherTrack.Stock track;

		public WeatherChanged()
		{
		}

		public override void Init()
		{
			name = string.Empty;
			ambient = null;
			fog = null;
			light = null;
			sky = null;
			headlight = null;
			rain = null;
			snow = null;
			track = null;
		}

		public override void Dispose()
		{
			Init();
		}

		public override void Execute()
		{
			// Handlers can read the fields only during Notify, because right after it they are
			// cleared and the object goes back to the pool.
			Singleton<EventManager>.Inst.Notify(this);

			Dispose();
			Singleton<SimplePool<WeatherChanged>>.Inst.Release(this);
		}

		public static WeatherChanged Instance()
		{
			var e = Singleton<SimplePool<WeatherChanged>>.Inst.Create();
			// A newly constructed instance has a null name, and Init makes it empty.
			e.Init();
			return e;
		}

		public static void Register(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Register(typeof(WeatherChanged), handler);
		}

		public static void Unregister(EventManager.IHandler handler)
		{
			Singleton<EventManager>.Inst.Unregister(typeof(WeatherChanged), handler);
		}
	}
}
