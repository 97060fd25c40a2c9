// Stand-in of the Unity engine: Object (names, a destroyed object equals null, Instantiate, Destroy, FindObjectsOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		[NonSerialized] internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return !(o is null) && !o._destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			return aa && ba ? ReferenceEquals(a, b) : aa == ba;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) EngineHost._destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { EngineHost.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// The stub marks the root of a child object, while Unity acts only on root objects and
			// warns when given a child.
			if (Alive(go)) go.transform.root.gameObject._keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost._objects)
			{
				if (!Alive(go) || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go._components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		/// <summary>
		/// A shallow copy: reference fields such as lists stay shared with the original, while
		/// Unity's Instantiate of an asset copies its serialized fields into new objects.
		/// </summary>
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy._name = _name + "(Clone)";
			return copy;
		}

		#region Instantiate: a deep copy whose references inside the copy point at the copy
		static readonly object Keep = new object();

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go is null) return original.CloneAsset();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineHost._loading++;
			try
			{
				Transform root = CopyTree(go.transform, null, map);
				root.name = go.name + "(Clone)";
				root.localPosition = place ? position : go.transform.position;
				root.localRotation = place ? rotation : go.transform.rotation;
				root.localScale = go.transform.lossyScale;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			}
			finally { EngineHost.EndLoading(); }
			return (Object)map[original];
		}

		static Transform CopyTree(Transform src, Transform parent, Dictionary<object, object> map)
		{
			GameObject from = src.gameObject, to = new GameObject(from.name);
			to.tag = from.tag;
			to.layer = from.layer;
			map[from] = to;
			map[src] = to.transform;
			to.transform.Attach(parent, false);
			to.transform.localPosition = src.localPosition;
			to.transform.localRotation = src.localRotation;
			to.transform.localScale = src.localScale;
			foreach (Component c in from._components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				to.Attach(n);
			}
			to._activeSelf = from._activeSelf;
			foreach (Transform child in src._children) CopyTree(child, to.transform, map);
			return to.transform;
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = CopyValue(f.GetValue(src), map, depth);
					if (v != Keep) f.SetValue(dst, v);
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Element(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Element(e, map, depth));
				return n;
			}
			if (depth < 7 && t.Assembly == typeof(Object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, t, map, depth + 1);
				return n;
			}
			return Keep;
		}

		static object Element(object e, Dictionary<object, object> map, int depth)
		{
			object c = CopyValue(e, map, depth);
			return c == Keep ? e : c;
		}
		#endregion
	}
}
