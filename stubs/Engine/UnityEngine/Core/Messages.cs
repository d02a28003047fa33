// Stand-in for the Unity engine: finds message methods (Awake, Update, SendMessage targets...) by name on any instance method.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// The methods of that name, most derived class first.
		static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				if (cache.TryGetValue((type, name), out MethodInfo[] found))
					return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
				found = list.ToArray();
				cache[(type, name)] = found;
				return found;
			}
		}

		public static bool Has(Component target, string name) { return Find(target.GetType(), name).Length > 0; }

		// Calls a message with no argument; an exception is reported, as Unity logs it, and the frame goes on.
		public static void Call(Component target, string name)
		{
			try
			{
				object result = Invoke(target, name, null, false);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
					mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Host.Report(e);
			}
		}

		// Sends a message with an optional argument; true when the target has such a method.
		public static bool Send(Component target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0)
				return false;
			try
			{
				object result = Invoke(target, name, value, false);
				if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			}
			catch (Exception e)
			{
				Host.Report(e);
			}
			return true;
		}

		// Invokes the best method of that name (a one-argument form when a value is given); exceptions propagate.
		public static object Invoke(Component target, string name, object value, bool require)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			MethodInfo pick = null;
			foreach (MethodInfo m in methods)
			{
				int n = m.GetParameters().Length;
				if (value != null && n == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				{
					pick = m;
					break;
				}
				if (value == null && n == 0 && pick == null)
					pick = m;
				if (n == 1 && pick == null && value == null && !m.GetParameters()[0].ParameterType.IsValueType)
					pick = m;
			}
			if (pick == null && methods.Length > 0)
				pick = methods[0];
			if (pick == null)
			{
				if (require)
					Debug.LogError("Trying to call method " + target.GetType().Name + "." + name + " which doesn't exist");
				return null;
			}
			object[] args = pick.GetParameters().Length == 0 ? null : new object[] { ConvertArg(value, pick.GetParameters()[0].ParameterType) };
			try
			{
				return pick.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		static object ConvertArg(object value, Type type)
		{
			if (value == null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, type);
		}
	}
}
