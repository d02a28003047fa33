/*
 * Hands out fixed development account IDs one at a time through a static counter.
 */
using UnityEngine;
using System;

namespace RALNEZO
{
[SLua.CustomLuaClass]
public static class FacebookRandAccount
{
	/// <summary>
	/// Each read returns the next devID entry and advances count; once all three are used, every
	/// later read returns null.
	/// </summary>
	public static string Get
	{
		get
		{
			string get = null;
			if (DevAccountID.devID.Length > count)
			{
				get = DevAccountID.devID[count];
			}
			count++;
			return get;
		}
	}

	static long count = 0;

	static System.Random rand = new System.Random();

	static private long Rand64(long min, long max)
	{
		byte[] bytes = new byte[8];
		FacebookRandAccount.rand.NextBytes(bytes);
		long r = System.BitConverter.ToInt64(bytes, 0);
		return System.Math.Abs(r % (max - min)) + min;
	}

	public static class DevAccountID
	{
		public static string[] devID = new string[]
		{
			"DEV_ACCOUNT_ID_1",
			"DEV_ACCOUNT_ID_2",
			"DEV_ACCOUNT_ID_3",
		};
	}

}
}
