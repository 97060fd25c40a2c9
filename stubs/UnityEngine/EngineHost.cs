// Stand-in of the Unity engine: the frame loop the host drives (life cycle, coroutines, Invoke, scenes) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;

		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<Behaviour> _behaviours = new List<Behaviour>();
		internal static List<Coroutine> _routines = new List<Coroutine>();
		internal static List<Invocation> _invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		internal static int _loading;
		static List<Behaviour> _pendingWake = new List<Behaviour>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string _level;
		static AsyncOperation _levelOp;
		static bool _inFrame, _endOfFrame;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float at, rate;
			public bool done;
		}

		#region host contract
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) if (Object.Alive(go) && go.transform._parent is null) DestroyNow(go);
			_objects.Clear();
			_behaviours.Clear();
			_routines.Clear();
			_invokes.Clear();
			_destroys.Clear();
			_pendingWake.Clear();
			_scenes.Clear();
			_loading = 0;
			_inFrame = false;
			_level = null;
			_levelOp = null;
			Input.Reset();
			GUI._presses.Clear();
			Time.Reset();
			Resources._loaded.Clear();
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

		public static void Step()
		{
			_inFrame = true;
			_endOfFrame = false;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			if (_level != null) LoadNow();
			WakePending();
			for (int i = 0; i < _behaviours.Count; i++)
			{
				Behaviour b = _behaviours[i];
				if (b._on && !b._started && !b._destroyed) { b._started = true; Call(b, "Start"); }
			}
			int n = _behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				Behaviour b = _behaviours[i];
				if (!b._on || !b._started || b._destroyed) continue;
				// Per frame only Start, Update and OnGUI are called by name, and an Animation is
				// advanced in place of its Update. LateUpdate and FixedUpdate never run here,
				// whereas Unity calls both.
				if (b is Animation a) a.Tick(Time.deltaTime); else Call(b, "Update");
			}
			RunRoutines(false);
			RunInvokes();
			for (int i = 0; i < n; i++)
				if (_behaviours[i]._on && _behaviours[i]._started && !_behaviours[i]._destroyed) Call(_behaviours[i], "OnGUI");
			RunRoutines(true);
			for (int i = 0; i < _destroys.Count; i++)
				if (Time.time >= _destroys[i].Value - 1e-4f) { Object o = _destroys[i].Key; _destroys.RemoveAt(i--); DestroyNow(o); }
			if (_level != null && _levelOp == null) LoadNow();
			Input.EndFrame();
			_objects.RemoveAll(g => g._destroyed);
			_behaviours.RemoveAll(b => b._destroyed);
			_routines.RemoveAll(r => r.done);
			_invokes.RemoveAll(v => v.done);
			_inFrame = false;
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameTime - 0.001); i > 0; i--) Step();
		}

		public static IEnumerable<GameObject> AllObjects() { return _objects.FindAll(g => !g._destroyed); }

		public static void Pause(bool paused)
		{
			foreach (Behaviour b in _behaviours.ToArray())
				if (b._awoken && !b._destroyed && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused);
		}
		#endregion

		#region scenes
		/// LoadLevelAsync builds the scene at the start of the next frame; LoadLevel at once, or at the end of the frame it is called in.
		internal static void LoadLevel(string name, AsyncOperation op)
		{
			_level = name;
			_levelOp = op;
			if (op == null && !_inFrame) LoadNow();
		}

		static void LoadNow()
		{
			string name = _level;
			AsyncOperation op = _levelOp;
			_level = null;
			_levelOp = null;
			Action build;
			if (!_scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no such scene."); return; }
			foreach (GameObject go in _objects.ToArray())
				if (Object.Alive(go) && go.transform._parent is null && !go._keep) DestroyNow(go);
			_loading++;
			try { build(); }
			finally { EndLoading(); }
			if (op != null) { op.progress = 1f; op.isDone = true; }
		}
		#endregion

		#region life cycle
		/// Awake and OnEnable: at once inside a frame; for what a scene build, an Instantiate or the host between frames makes, when that is done.
		internal static void Wake(Behaviour b)
		{
			// Unity runs Awake and OnEnable inside AddComponent or Instantiate, even between
			// frames. Here, outside a frame or during a scene build, they wait for WakePending.
			if (_loading > 0 || !_inFrame) { _pendingWake.Add(b); return; }
			if (!b._awoken) { b._awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b._on && !b._destroyed && b.gameObject.activeInHierarchy) { b._on = true; Call(b, "OnEnable"); }
		}

		internal static void Sleep(Behaviour b, bool stopRoutines)
		{
			if (b._on) { b._on = false; Call(b, "OnDisable"); }
			if (stopRoutines && b is MonoBehaviour m) StopRoutines(m);
		}

		internal static void EndLoading()
		{
			if (--_loading == 0 && _inFrame) WakePending();
		}

		static void WakePending()
		{
			List<Behaviour> list = _pendingWake;
			_pendingWake = new List<Behaviour>();
			foreach (Behaviour b in list) if (!b._destroyed && b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void Activation(GameObject go, bool on)
		{
			if (go._destroyed || go.activeInHierarchy != on) return;
			foreach (Component c in go._components.ToArray())
				if (c is Behaviour b && !b._destroyed) { if (on) Wake(b); else Sleep(b, true); }
			foreach (Transform t in go.transform._children.ToArray())
				if (t.gameObject._activeSelf) Activation(t.gameObject, on);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject go)
			{
				foreach (Transform t in go.transform._children.ToArray()) DestroyNow(t.gameObject);
				Component[] all = go._components.ToArray();
				foreach (Component c in all) if (c is Behaviour b) Sleep(b, true);
				foreach (Component c in all) if (c is Behaviour b && b._awoken) Call(b, "OnDestroy");
				if (!(go.transform._parent is null)) go.transform._parent._children.Remove(go.transform);
				foreach (Component c in all) c._destroyed = true;
				go._destroyed = true;
				return;
			}
			// A Transform is left alone without any message. Unity also refuses to destroy a
			// Transform, but it logs an error.
			if (o is Transform) return;
			if (o is Component comp)
			{
				if (comp is Behaviour b) { Sleep(b, true); if (b._awoken) Call(b, "OnDestroy"); }
				comp._gameObject._components.Remove(comp);
				comp._destroyed = true;
				return;
			}
			o._destroyed = true;
		}
		#endregion

		#region calls by name
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
			_methods[key] = found;
			return found;
		}

		static void Invoke(Behaviour b, MethodInfo m, object[] args)
		{
			object result = null;
			try { result = m.Invoke(b, args); }
			catch (Exception e) { Debug.LogError((e is TargetInvocationException ? e.InnerException : e).ToString()); }
			if (result is IEnumerator routine && b is MonoBehaviour mb) StartRoutine(mb, routine, null);
		}

		internal static void Call(Behaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m != null) Invoke(b, m, args.Length == 0 ? null : args);
		}

		internal static bool Message(MonoBehaviour b, string name, object value)
		{
			Type t = b.GetType();
			MethodInfo m = value == null ? FindMethod(t, name, 0) ?? FindMethod(t, name, 1) : FindMethod(t, name, 1) ?? FindMethod(t, name, 0);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
			Invoke(b, m, ps.Length == 0 ? null : new[] { value });
			return true;
		}
		#endregion

		#region coroutines and Invoke
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine r = new Coroutine { owner = owner, name = name };
			r.stack.Push(routine);
			_routines.Add(r);
			Advance(r);
			return r;
		}

		internal static void StopRoutines(MonoBehaviour owner)
		{
			foreach (Coroutine r in _routines) if (r.owner == (object)owner) r.done = true;
		}

		static void Advance(Coroutine r)
		{
			while (r.stack.Count > 0 && !r.done)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e.ToString()); r.done = true; return; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				r.wait = y;
				r.frame = y is WaitForEndOfFrame && _inFrame && !_endOfFrame ? Time.frameCount : Time.frameCount + 1;
				if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
				return;
			}
			r.done = true;
		}

		static bool Due(Coroutine r, bool endOfFrame)
		{
			object w = r.wait;
			if (w is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= r.frame;
			if (endOfFrame) return false;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation op) return op.isDone;
			return Time.frameCount >= r.frame && (!(w is WaitForSeconds) || Time.time >= r.until - 1e-4f);
		}

		static void RunRoutines(bool endOfFrame)
		{
			_endOfFrame = endOfFrame;
			int n = _routines.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine r = _routines[i];
				if (r.done) continue;
				if (r.owner._destroyed) r.done = true;
				else if (Due(r, endOfFrame)) Advance(r);
			}
		}

		static void RunInvokes()
		{
			int n = _invokes.Count;
			for (int i = 0; i < n; i++)
			{
				Invocation v = _invokes[i];
				if (v.done) continue;
				if (v.owner._destroyed) { v.done = true; continue; }
				if (Time.time < v.at - 1e-4f) continue;
				if (v.rate > 0f) v.at += v.rate; else v.done = true;
				MethodInfo m = FindMethod(v.owner.GetType(), v.name, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + v.owner.GetType().Name + "." + v.name + " couldn't be called.");
				else Invoke(v.owner, m, null);
			}
		}
		#endregion
	}

	public static class Time
	{
		static double _time, _real;

		public static float deltaTime { get; private set; }
		public static float time { get { return (float)_time; } }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)_real; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float frame)
		{
			frameCount++;
			deltaTime = frame * timeScale;
			_time += deltaTime;
			// Both clocks move by the fixed frame length on each step, so realtimeSinceStartup is
			// simulated as well. In Unity it follows the wall clock, and frames vary in length.
			_real += frame;
		}

		internal static void Reset()
		{
			_time = _real = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
