// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour (coroutines, Invoke, yield instructions).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

		public AudioSource audio { get { return _gameObject.audio; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Animation animation { get { return _gameObject.animation; } }
		public Camera camera { get { return _gameObject.camera; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		[NonSerialized] internal bool _awoken, _on, _started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!_awoken || _destroyed || !gameObject.activeInHierarchy) return;
				if (value) EngineHost.Wake(this); else EngineHost.Sleep(this, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? EngineHost.FindMethod(GetType(), methodName, -1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return EngineHost.StartRoutine(this, (IEnumerator)m.Invoke(this, args), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine r in EngineHost._routines) if (r.owner == this && r.name == methodName) r.done = true;
		}
		public void StopAllCoroutines() { EngineHost.StopRoutines(this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost._invokes.Add(new EngineHost.Invocation { owner = this, name = methodName, at = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName)
		{
			foreach (EngineHost.Invocation i in EngineHost._invokes) if (i.owner == this && i.name == methodName) i.done = true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	/// A running coroutine: its stack of enumerators and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}
}
