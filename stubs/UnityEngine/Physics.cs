// Stand-in of the Unity engine: BoxCollider and Physics.Raycast against enabled boxes by layer, Ray, RaycastHit, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// The nearest enabled box collider (as a world box, unturned) on an active object of a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (GameObject go in EngineHost._objects)
			{
				if (go._destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go._components)
				{
					BoxCollider box = c as BoxCollider;
					float d;
					if (box == null || !box.enabled || !Hit(ray, box, out d) || d > best) continue;
					best = d;
					hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = box };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Hit(Ray ray, BoxCollider box, out float distance)
		{
			Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
			float near = 0f, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { c.x - Math.Abs(s.x), c.y - Math.Abs(s.y), c.z - Math.Abs(s.z) }, hi = { c.x + Math.Abs(s.x), c.y + Math.Abs(s.y), c.z + Math.Abs(s.z) };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			distance = near;
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "UI_STORE_CHAR" };

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
	}
}
