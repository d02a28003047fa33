/*
 * Converts between server epoch times and local clock time using one offset captured in Init: the
 * local clock minus the server time given then. Init must run first; before it the offset is zero,
 * so conversions treat both clocks as equal.
 */
using System;


namespace RALNEZO
{
	public class DCTime : Singleton<DCTime>
	{
		private DateTime initialServerTime;
		private TimeSpan deltaSpan;


		public void Init(long serverSec)
		{
			initialServerTime	= Create().AddSeconds(serverSec);
			// Example: if the server seconds map to 12:00 and the local clock reads 12:05, the
			// offset is +5 minutes. Server2Local then adds it and Time2ServerMilisec subtracts it.
			deltaSpan = DateTime.Now - initialServerTime;
			Dev.Log.Normal("DCTime INIT SERVER TIME : " + initialServerTime.ToString());
			Dev.Log.Normal("DCTime INIT LOCAL  TIME : " + DateTime.Now.ToString());
			Dev.Log.Normal("DCTime INIT TIME DIFF   : " + deltaSpan.ToString());
		}

		public TimeSpan DeltaServerTimeSpan(DateTime endTime)
		{
			return endTime - (DateTime.Now - deltaSpan);
		}

		public TimeSpan DeltaLocalTimeSpan(DateTime endTime)
		{
			return endTime - (DateTime.Now + deltaSpan);
		}

		public DateTime ServerSec2Local(long serverSec)
		{
			DateTime serverTime = Create().AddSeconds(serverSec);
			return Server2Local(serverTime);
		}

		public DateTime ServerMilisec2Local(long serverMSec)
		{
			DateTime serverTime = Create().AddMilliseconds(serverMSec);
			return Server2Local(serverTime);
		}

		public DateTime Server2Local(DateTime serverTime)
		{
			return serverTime + deltaSpan;
		}

		public long Time2ServerMilisec(DateTime time)
		{
			TimeSpan ts = (time - deltaSpan - Create());
			return Convert.ToInt64(ts.TotalMilliseconds);
		}

		public string LastDate2String(long serverMSec)
		{
			DateTime localTime = ServerMilisec2Local(serverMSec);
			TimeSpan ts = DateTime.Now - localTime;

			// month
			if (29 < ts.Days)
			{
				// 45 days gives 1 month and 20 days gives 2 weeks. For 0 or 1 days only the hours
				// component is read, so 1 day 3 hours reports 3 hours.
				int month = ts.Days / 30;
				return "Loged in " + month.ToString() + " month ago.";
			}
			// week
			else if( 6 < ts.Days )
			{ 
				int week = ts.Days / 7;
				return "Loged in " + week.ToString() + " week ago.";
			}
			else if (1 < ts.Days)
			{
				return "Loged in " + ts.Days.ToString() + " day ago.";
			}
			else if (1 < ts.Hours)
			{
				return "Loged in " + ts.Hours.ToString() + " hour ago.";
			}
			else
			{
				return "Loged in " + ts.Minutes.ToString() + " minute ago.";
			}
		}

		private DateTime Create()
		{
			return new DateTime(1970, 1, 1);
		}
	}
}
