// Stand-in for Unity 4's engine (UnityEngine): Object (name, instance id, Destroy/DestroyImmediate, DontDestroyOnLoad,
// Instantiate, FindObject(s)OfType, and Unity's rule that a destroyed object equals null and is false as a bool).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_instanceId = System.Threading.Interlocked.Increment(ref s_nextId);
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		public int GetInstanceID() { return m_instanceId; }

		// Instantiate of a plain asset (Material, Texture, ...): a member-wise copy with its own id.
		internal Object EngineShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceId = System.Threading.Interlocked.Increment(ref s_nextId);
			copy.m_destroyed = false;
			return copy;
		}

		public override int GetHashCode() { return m_instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && m_destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Prefabs.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Prefabs.Instantiate(original, position, rotation); }

		// Live, active scene objects (not prefab assets, not destroyed).
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}
}
