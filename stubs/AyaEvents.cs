// Stand-in for Aya.Events (the outside library UEvent; no registry serves it): [Listen] methods of
// MonoListener objects are called by event value, higher priority first, equal ones in registration order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Aya.Events
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class ListenAttribute : Attribute
	{
		public object eventType;
		public int priority;

		public ListenAttribute(object eventType, int priority = 0)
		{
			this.eventType = eventType;
			this.priority = priority;
		}
	}

	public class MonoListener : MonoBehaviour
	{
		protected virtual void Awake()
		{
			UEvent.Listen(this);
		}
	}

	public static class UEvent
	{
		static readonly List<(MonoBehaviour target, MethodInfo method, ListenAttribute listen)> listeners = new List<(MonoBehaviour, MethodInfo, ListenAttribute)>();

		public static void Listen(MonoBehaviour target)
		{
			for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					foreach (var listen in method.GetCustomAttributes<ListenAttribute>())
						listeners.Add((target, method, listen));
		}

		/// <summary>Each listener gets as many of the arguments as it has parameters; destroyed ones leave.</summary>
		public static void Dispatch(object eventType, params object[] args)
		{
			listeners.RemoveAll(l => l.target == null);
			foreach (var l in listeners.Where(l => l.listen.eventType.Equals(eventType)).OrderByDescending(l => l.listen.priority).ToArray())
				if (l.target != null)
					l.method.Invoke(l.target, BindingFlags.DoNotWrapExceptions, null, args.Take(l.method.GetParameters().Length).ToArray(), null);
		}
	}
}
