// Stand-in for the GamePortal SDK's lower layer (com.unalis.gameportal.unitysdk), which src/GamePortal.cs calls:
// IGamePortal and its Android side GPAndroid, an analytics service that records each call in Calls and sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.unalis.gameportal.unitysdk
{
	public interface IGamePortal
	{
		void launchApp(string gameID, GPUtil.Environment environment, GPUtil.LogLevel logLevel);
		bool isEnabled();
		void setEnable(bool enabled);
		void onPause();
		void onResume();
		void trackEvent(string eventToken, Dictionary<string, string> parameter);
		void trackRevenue(double revenue, string eventToken, Dictionary<string, string> parameter);
		void setResponseDelegateListener(string listenerName);
		void setResponseDelegate(Action<string> responseDelegate);
	}

	public class GPAndroid : IGamePortal
	{
		/// <summary>
		/// What the game reported, one line per call, in order (e.g. "trackEvent signin user_uuid=...").
		/// </summary>
		public static readonly List<string> Calls = new List<string>();

		bool enabled = true;

		static void Record(string call, Dictionary<string, string> parameter = null)
		{
			if (null != parameter)
				call += string.Concat(parameter.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => " " + p.Key + "=" + p.Value));
			lock (Calls)
				Calls.Add(call);
		}

		public void launchApp(string gameID, GPUtil.Environment environment, GPUtil.LogLevel logLevel) { Record("launchApp " + gameID + " " + environment + " " + logLevel); }
		public bool isEnabled() { return enabled; }
		public void setEnable(bool enabled) { this.enabled = enabled; Record("setEnable " + enabled); }
		public void onPause() { Record("onPause"); }
		public void onResume() { Record("onResume"); }
		public void trackEvent(string eventToken, Dictionary<string, string> parameter) { Record("trackEvent " + eventToken, parameter); }
		public void trackRevenue(double revenue, string eventToken, Dictionary<string, string> parameter) { Record("trackRevenue " + revenue + " " + eventToken, parameter); }
		public void setResponseDelegateListener(string listenerName) { Record("setResponseDelegateListener " + listenerName); }
		public void setResponseDelegate(Action<string> responseDelegate) { Record("setResponseDelegate"); }
	}

	/// <summary>
	/// A response of the SDK: its JSON text.
	/// </summary>
	public class GPResponseData
	{
		public readonly string json;

		public GPResponseData(string json)
		{
			this.json = json;
		}
	}

	/// <summary>
	/// The user and role fields that go with each event, and the payment fields of a purchase_coin event; each
	/// gives the fields that are set, as the event's parameters.
	/// </summary>
	public class GPTrackContent
	{
		public class User
		{
			public string ID, UUID, Channel;
			public int Age, Gender;
		}

		public class Role
		{
			public string RoleID, Server;
			public int Level;
		}

		public class PurchaseCoin
		{
			public string OrderNum, Item, Money, Coin, Provide, Currency;

			public void ResetPayment()
			{
				OrderNum = Item = Money = Coin = Provide = Currency = null;
			}

			public Dictionary<string, string> ToDictionary()
			{
				return Fields(new Dictionary<string, object> { ["order_num"] = OrderNum, ["item"] = Item, ["money"] = Money, ["coin"] = Coin, ["provide"] = Provide, ["currency"] = Currency });
			}
		}

		public User user = new User();
		public Role role = new Role();

		public Dictionary<string, string> ToDictionary()
		{
			return Fields(new Dictionary<string, object> { ["user_id"] = user.ID, ["user_uuid"] = user.UUID, ["user_channel"] = user.Channel,
				["user_age"] = user.Age, ["user_gender"] = user.Gender, ["role_id"] = role.RoleID, ["role_level"] = role.Level, ["role_server"] = role.Server });
		}

		// The fields that are set: text not empty, numbers not 0.
		static Dictionary<string, string> Fields(Dictionary<string, object> all)
		{
			return all.Where(p => p.Value != null && !"".Equals(p.Value) && !0.Equals(p.Value)).ToDictionary(p => p.Key, p => p.Value.ToString());
		}
	}
}
