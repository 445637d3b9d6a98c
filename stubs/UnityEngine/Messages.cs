// Stand-in for Unity 4's engine (UnityEngine): message delivery by name through reflection (SendMessage and the
// engine's own messages Awake, Start, Update, ...): private methods too, base classes too, with or without the argument;
// a method returning IEnumerator is started as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags kFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Methods of that name with 0 or 1 parameter, most derived first.
		static MethodInfo[] Find(Type type, string name)
		{
			lock (s_cache)
			{
				if (s_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(kFlags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition() || SameParams(o, m)))
							list.Add(m);
				found = list.ToArray();
				s_cache[(type, name)] = found;
				return found;
			}
		}
		static bool SameParams(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		static MethodInfo Pick(Type type, string name, object value)
		{
			MethodInfo[] methods = Find(type, name);
			if (methods.Length == 0) return null;
			if (value != null)
			{
				foreach (MethodInfo m in methods) { ParameterInfo[] p = m.GetParameters(); if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(value)) return m; }
				foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
				return null;
			}
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
			return methods[0];
		}

		internal static bool HasMethod(Type type, string name) { return Find(type, name).Length > 0; }

		// Calls the method on one behaviour; returns false when it has none. IEnumerator results start as coroutines.
		internal static bool Call(MonoBehaviour mb, string name, object value)
		{
			return Call(mb, name, value, false);
		}

		// The engine's own messages (Awake, Update, ...) go only to methods without parameters.
		internal static bool CallEngine(MonoBehaviour mb, string name)
		{
			return Call(mb, name, null, true);
		}

		static bool Call(MonoBehaviour mb, string name, object value, bool noParameters)
		{
			MethodInfo m = Pick(mb.GetType(), name, value);
			if (m != null && noParameters && m.GetParameters().Length != 0) m = null;
			if (m == null) return false;
			object result = Invoke(mb, m, value);
			if (result is IEnumerator e && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && !mb.m_destroyed)
				Coroutines.Start(mb, e);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Pick(mb.GetType(), name, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			return Invoke(mb, m, value) as IEnumerator;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			ParameterInfo[] p = m.GetParameters();
			object[] args = null;
			if (p.Length == 1)
			{
				Type pt = p[0].ParameterType;
				args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e); return null; }
			catch (ArgumentException e) { Engine.ReportException(e); return null; }
		}

		// SendMessage on one GameObject: every MonoBehaviour of an active object, enabled or not (as Unity).
		internal static bool Send(GameObject go, string name, object value)
		{
			if ((object)go == null || go.m_destroyed || go.m_isAsset || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed && Call(mb, name, value)) found = true;
			return found;
		}

		internal static void CheckReceiver(bool found, string name, SendMessageOptions options)
		{
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
	}
}
