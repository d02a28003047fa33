/*
 * Serializable car status limits. Max holds concrete caps in km/h, seconds and crash power. Each
 * stat also has an abstract maximum and an exponential constant. The constructor creates max, and
 * Dispose clears it.
 */
using System;

namespace RALNEZO
{
    [System.Serializable]
	public class MaxStatusPref : ICarPref
	{
		public Max max;

		public int speedAbstractMax = 300;
		public int accelAbstractMax = 300;
        public int crashAbstractMax = 300;
		public int boostAbstractMax = 300;

		public float speedExponentialConst = 0.1f;
		public float accelExponentialConst = 0.5f;
		public float crashExponentialConst = 0.5f;
		public float boostExponentialConst = 0.5f;

		public MaxStatusPref()
		{
			max = new Max();
		}

		public override void Init() {}
		public void Dispose() {
			max = null;
		}

		[System.Serializable]
		public class Max
		{
			public int speedKM = 100;
            public int accelSec = 10;
            public int crashPower = 50;
			public int boostSec = 10;
		}
	}
}
