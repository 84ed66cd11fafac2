// Stand-in for the Unity engine: Camera, with its settings and the projection math between world, viewport and screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();

		public Camera() { s_All.Add(this); }

		internal override void DestroyNow()
		{
			s_All.Remove(this);
			base.DestroyNow();
		}
		internal override void OnRemoved() { s_All.Remove(this); }
		internal override Component CloneOnto(GameObject target)
		{
			Component copy = base.CloneOnto(target);
			s_All.Add((Camera)copy);
			return copy;
		}

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in s_All)
					if (!c.m_Destroyed && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in s_All)
					if (!c.m_Destroyed && c.isActiveAndEnabled) list.Add(c);
				return list.ToArray();
			}
		}

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public bool useOcclusionCulling { get; set; } = true;

		internal Rect pixelRect
		{
			get
			{
				Rect r = rect;
				// This is always scaled by Screen size, even when targetTexture is set; Unity
				// scales by the target texture's size in that case.
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
		}
		float m_Aspect = -1f;
		/// <summary>Width over height: the pixel rect's ratio until a value is set.</summary>
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { m_Aspect = value; }
		}

		internal Matrix4x4 worldToCameraMatrix
		{
			get
			{
				// camera looks down -z in camera space (Unity convention)
				Matrix4x4 flip = Matrix4x4.Scale(new Vector3(1f, 1f, -1f));
				Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
				return flip * m.inverse;
			}
		}
		internal Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic)
				{
					float h = orthographicSize, w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(cam.x, cam.y, cam.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -cam.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return ViewportToScreenPoint(v);
		}
		internal Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		internal Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		internal Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			// a point at distance z in front of the camera
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
			Vector3 far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
			Vector3 dir = (far - near).normalized;
			Vector3 fwd = transform.forward;
			float along = Vector3.Dot(dir, fwd);
			if (orthographic)
				return near + fwd * (position.z - nearClipPlane);
			return transform.position + dir * (along != 0f ? position.z / along : position.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		internal Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 q = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(p, q - p);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		/// <summary>Nothing is drawn here.</summary>
		public void Render() { }
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public enum DepthTextureMode
	{
		None = 0
	}
}
