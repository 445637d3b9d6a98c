// Stand-in for Unity 4's engine (UnityEngine): AndroidJavaObject and AndroidJavaClass. Every call goes to
// AndroidJavaObject.NativeHandler (className, method, args) -> result, the stand-in of the phone's native side;
// with no handler a call returns default(T). A result asked for as an AndroidJavaObject that the handler gives as
// null or a class name is an object of that class (the one called, for null).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static Func<string, string, object[], object> NativeHandler;

		internal readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) : this(className, false) { Native("<init>", args); }
		internal AndroidJavaObject(string className, bool noInit) { m_className = className; }

		internal object Native(string method, object[] args)
		{
			Func<string, string, object[], object> h = NativeHandler;
			return h != null ? h(m_className, method, args ?? new object[0]) : null;
		}

		internal T Convert<T>(object r)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				if (r is AndroidJavaObject) return (T)r;
				if (NativeHandler == null) return default(T);
				return (T)(object)new AndroidJavaObject(r as string ?? m_className, true);
			}
			if (r == null) return default(T);
			if (r is T t) return t;
			return (T)System.Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
		}

		public void Call(string methodName, params object[] args) { Native(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Native(methodName, args)); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
