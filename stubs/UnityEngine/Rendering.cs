// Stand-in of the Unity engine: pictures as placeholders that keep state (Camera, Renderer, Material, Texture, TextAsset, Skybox, RenderSettings, ParticleSystem).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// Screen points come from a plain projection (perspective or orthographic) onto the fixed Screen.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float depth;
		public Color backgroundColor = Color.black;
		/// <summary>
		/// No orthographicSize: an orthographic view is always 5 units each side, Unity's default
		/// size, which Unity lets each camera change.
		/// </summary>
		public bool orthographic;

		/// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Behaviour b in EngineHost._behaviours)
					if (b is Camera c && !c._destroyed && c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		/// Screen pixels per world unit, at distance 1 when perspective (an orthographic view is 5 units high each side).
		float Scale { get { return Screen.height * 0.5f / (orthographic ? 5f : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad)); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float k = orthographic || p.z == 0f ? Scale : Scale / p.z;
			return new Vector3(Screen.width * 0.5f + p.x * k, Screen.height * 0.5f + p.y * k, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = orthographic ? 1f / Scale : position.z / Scale;
			Vector3 p = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
			return transform.position + transform.rotation * p;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
			Vector3 d = new Vector3((position.x - Screen.width * 0.5f) / Scale, (position.y - Screen.height * 0.5f) / Scale, 1f);
			// The ray starts at the camera here; Unity's starts on the near clip plane.
			return new Ray(transform.position, transform.rotation * d);
		}
	}

	/// Its `material` is this renderer's own copy of the shared one, made when first asked for.
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _shared = new Material[0];
		[NonSerialized] List<Material> _own = new List<Material>();

		/// Seen when drawn: enabled on an active object.
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material sharedMaterial
		{
			get { return _shared.Length > 0 ? _shared[0] : null; }
			set { if (_shared.Length == 0) _shared = new Material[1]; _shared[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])_shared.Clone(); } set { _shared = (Material[])value.Clone(); } }

		public Material material
		{
			get
			{
				if (_shared.Length == 0 || _shared[0] == null) return null;
				if (!_own.Contains(_shared[0]))
				{
					Material m = new Material(_shared[0]);
					m.name = _shared[0].name + " (Instance)";
					_own.Add(_shared[0] = m);
				}
				return _shared[0];
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	/// Colours, floats and textures kept by property name.
	public class Material : Object
	{
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		Dictionary<string, float> _floats = new Dictionary<string, float>();
		Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

		internal Material() { }
		/// A blank material with this name.
		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_floats = new Dictionary<string, float>(source._floats);
			_textures = new Dictionary<string, Texture>(source._textures);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { Texture t; return _textures.TryGetValue("_MainTex", out t) ? t : null; } set { SetTexture("_MainTex", value); } }

		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; return _floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }

		internal override Object CloneAsset() { Material m = new Material(this); m.name = name + "(Clone)"; return m; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object
	{
		/// A text asset holding this text (the host's way of shipping a file).
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
		public bool enableEmission = true;
	}
}
