// Stand-in of the Unity engine: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _keep;
		Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineHost._objects.Add(this);
			_transform = new Transform();
			Attach(_transform);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (_transform._parent is null || _transform._parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) EngineHost.Activation(this, !was);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in _transform) child.gameObject.SetActiveRecursively(state);
			SetActive(state);
		}

		#region components
		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
			if (c is Behaviour b)
			{
				EngineHost._behaviours.Add(b);
				if (activeInHierarchy) EngineHost.Wake(b);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return Collect<T>(false, true); }

		/// Like Unity, the ones in children are looked for on active objects only, unless asked.
		public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component
		{
			T[] all = Collect<T>(true, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return Collect<T>(true, includeInactive); }

		T[] Collect<T>(bool children, bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Gather(children, includeInactive, found);
			return found.ToArray();
		}

		void Gather<T>(bool children, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in _components) if (c is T t) found.Add(t);
			if (children) foreach (Transform t in _transform._children) t.gameObject.Gather(true, includeInactive, found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		#endregion

		#region finding
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in EngineHost._objects)
			{
				if (!Alive(go) || !go.activeInHierarchy || go.name != path[0]) continue;
				if (path.Length == 1) return go;
				if (!(go._transform._parent is null)) continue;
				Transform t = go._transform.Find(path[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any string is accepted as a tag, and an unknown one gives null. Unity instead throws
			// for a tag that is not defined.
			foreach (GameObject go in EngineHost._objects) if (Alive(go) && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
		#endregion

		#region messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in _components.ToArray())
					if (c is MonoBehaviour b && Alive(b) && EngineHost.Message(b, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		#endregion
	}
}
