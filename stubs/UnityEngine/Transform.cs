// Stand-in for Unity 4's engine (UnityEngine): Transform (parent and children, local and world position, rotation
// and scale through the parent chain, Find by path, Translate, Rotate, LookAt).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = new Vector3(0f, 0f, 0f);
		Quaternion m_localRotation = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		#region Hierarchy
		// Unity 4's setter keeps the world position, rotation and scale.
		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		void SetParent(Transform newParent)
		{
			if (newParent == m_parent) return;
			for (Transform t = newParent; t != null; t = t.m_parent)
				if (t == this) { Debug.LogError("Cannot make a transform a child of itself"); return; }
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (newParent != null) newParent.m_children.Add(this);
			position = pos; rotation = rot;
			Vector3 ps = m_parent != null ? m_parent.lossyScale : new Vector3(1f, 1f, 1f);
			m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			bool isActive = m_gameObject.activeInHierarchy;
			if (wasActive != isActive && !m_gameObject.m_isAsset) Engine.OnHierarchyActiveChanged(m_gameObject, isActive);
		}
		public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// "A/B/C" relative to this transform; finds inactive children too.
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				if (part == "..") next = t.m_parent;
				else foreach (Transform c in t.m_children) if (c.m_gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		#endregion

		#region Local values
		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalized(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		#endregion

		#region World values
		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = Quaternion.Normalized(m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// The scale is each axis's local scale multiplied by the matching axis of every parent,
		/// with every rotation ignored. Unity instead reads the scale from the world
		/// rotation-and-scale matrix, so the two disagree under a rotated, non-uniformly scaled
		/// parent. SetParent also divides by this value axis by axis, so a reparented child keeps
		/// only this stub's scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform t = m_parent; t != null; t = t.m_parent)
					s = new Vector3(s.x * t.m_localScale.x, s.y * t.m_localScale.y, s.z * t.m_localScale.z);
				return s;
			}
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_localRotation * new Vector3(p.x * m_localScale.x, p.y * m_localScale.y, p.z * m_localScale.z);
			v = new Vector3(v.x + m_localPosition.x, v.y + m_localPosition.y, v.z + m_localPosition.z);
			return m_parent != null ? m_parent.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = m_parent != null ? m_parent.InverseTransformPoint(p) : p;
			Vector3 v = Quaternion.Inverse(m_localRotation) * new Vector3(q.x - m_localPosition.x, q.y - m_localPosition.y, q.z - m_localPosition.z);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		#endregion

		#region Moves
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			Vector3 d = relativeTo == Space.World ? translation : TransformDirection(translation);
			Vector3 p = position;
			position = new Vector3(p.x + d.x, p.y + d.y, p.z + d.z);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

		public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 p = position;
			Vector3 d = new Vector3(worldPosition.x - p.x, worldPosition.y - p.y, worldPosition.z - p.z);
			if (d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f) return;
			rotation = Quaternion.LookRotation(d, worldUp);
		}
		#endregion

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
