/*
 * Stands in for the Unity engine's colliders and ray casts: BoxCollider with its size and centre
 * gives world bounds (its corners through the transform), and Physics.Raycast finds the nearest
 * enabled collider of an active object along the ray (for the 2D game's orthographic cameras, the
 * topmost one under the point; between equals, the one made last).
 */
using System.Linq;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		[SerializeField] Vector3 m_Center;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 e = m_Size * 0.5f;
				var b = new Bounds(transform.TransformPoint(m_Center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(m_Center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>
		/// Each collider is tested by its axis-aligned world bounds, so a rotated box is hit
		/// anywhere in its enclosing box, unlike Unity, which tests the box itself.
		/// </summary>
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
				foreach (Collider c in go.components.OfType<Collider>())
					if (c.enabled && c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && d <= best)
					{
						best = d;
						// The normal is the reverse of the ray's direction, unlike Unity, which
						// gives the normal of the surface struck.
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
					}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}
	}
}
