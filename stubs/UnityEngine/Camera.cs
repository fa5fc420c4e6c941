// Stands in for UnityEngine.Camera, Screen, colliders, renderers and Physics.Raycast
// (a ray hits the object of the current scripted touch, see Engine.Touch).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public class Camera : Behaviour
	{
		[SerializeField] float m_FieldOfView = 60f, m_Near = 0.3f;
		[SerializeField] int m_CullingMask = -1;

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindAll(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}

		Vector2 Half(float z)
		{
			float hh = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(hh * Screen.width / Mathf.Max(1, Screen.height), hh);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector2 h = Half(s.z);
			return transform.TransformPoint(new Vector3((s.x / Screen.width - 0.5f) * 2f * h.x, (s.y / Screen.height - 0.5f) * 2f * h.y, s.z));
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, m_Near));
			return new Ray(transform.position, near - transform.position);
		}
	}

	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public class SphereCollider : Collider { }

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		/// <summary>
		/// maxDistance and the ray's direction are ignored; a target with no Collider gets a
		/// BoxCollider added, and the hit point is the object's position rather than a point on its
		/// surface.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			GameObject t = Input.target;
			if (t == null || !t.activeInHierarchy || (layerMask & (1 << t.layer)) == 0)
				return false;
			Collider c = t.GetComponent<Collider>() ?? t.AddComponent<BoxCollider>();
			hitInfo.collider = c;
			hitInfo.point = t.transform.position;
			hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
			return c.enabled;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public abstract class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material((Shader)null) { name = gameObject.name };
				return m_Material;
			}
			set { m_Material = value; }
		}

		/// <summary>
		/// Same object as material here, so no per-renderer copy is made as in Unity.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class SkinnedMeshRenderer : Renderer { }
}
