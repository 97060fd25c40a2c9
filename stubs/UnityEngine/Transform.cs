// Stand-in of the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

		public Vector3 position
		{
			get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		/// <summary>
		/// Only a setter here, while Unity's Transform.eulerAngles can also be read.
		/// </summary>
		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }

		/// <summary>
		/// Read-only here, while Unity's Transform.forward can also be set.
		/// </summary>
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		#region hierarchy
		public Transform parent { get { return _parent; } set { Attach(value, true); } }
		/// <summary>
		/// Internal here, while Unity's Transform.root is public.
		/// </summary>
		internal Transform root { get { return _parent is null ? this : _parent.root; } }
		public Transform GetChild(int index) { return _children[index]; }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		internal void Attach(Transform p, bool keepWorld)
		{
			if (ReferenceEquals(p, _parent)) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (!(_parent is null)) _parent._children.Remove(this);
			_parent = p;
			if (!(p is null)) p._children.Add(this);
			if (keepWorld)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy) EngineHost.Activation(gameObject, !was);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		#endregion

		#region space conversions and motion
		/// <summary>
		/// Internal here, while Unity's TransformPoint and InverseTransformPoint are public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; !(t is null); t = t._parent) p = t._localRotation * Vector3.Scale(t._localScale, p) + t._localPosition;
			return p;
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(_parent is null)) p = _parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
		}

		/// Moves along its own axes.
		public void Translate(Vector3 translation) { position += rotation * translation; }

		/// Turns about an axis of its own, by degrees.
		public void Rotate(Vector3 axis, float angle) { _localRotation = _localRotation * Quaternion.AngleAxis(angle, axis); }

		/// The old form: turns about a world axis through its own position, by radians.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation; }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}
		#endregion

		static float Div(float a, float b) { return b == 0f ? a : a / b; }
	}
}
