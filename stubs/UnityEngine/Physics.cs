// Stand-in of the Unity engine: BoxCollider and Physics.Raycast against enabled boxes by layer, Ray, RaycastHit, LayerMask.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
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
	}

	public struct RaycastHit
	{
		public Collider collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// The nearest enabled box collider (taken as an unturned world box) on an active object of a layer in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (GameObject go in EngineHost._objects)
			{
				if (go._destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go._components)
				{
					float d;
					if (c is BoxCollider box && box.enabled && Hit(ray, box, out d) && d <= best)
					{
						best = d;
						hitInfo.collider = box;
					}
				}
			}
			return hitInfo.collider != null;
		}

		static bool Hit(Ray ray, BoxCollider box, out float near)
		{
			Vector3 c = box.transform.TransformPoint(box.center), s = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] mid = { c.x, c.y, c.z }, half = { Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z) };
			float far = float.PositiveInfinity;
			near = 0f;
			for (int i = 0; i < 3; i++)
			{
				float lo = mid[i] - half[i], hi = mid[i] + half[i];
				if (d[i] == 0f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				// A ray that starts inside a box gets near 0 and counts as a hit here, while
				// Unity's Raycast skips colliders that contain the ray's origin.
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "UI_STORE_CHAR" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(Names, layerName); }
	}
}
