// Stand-in for the Unity engine's Camera: keeps its settings and maps between screen and world with a perspective view from its Transform; Render draws nothing.
namespace UnityEngine
{
	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		Forward = 1
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture;

		// The first enabled camera on an active object tagged "MainCamera", else null.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		float aspect
		{
			get { return targetTexture != null && targetTexture.height > 0 ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height; }
		}

		float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// The ray from the near plane through a screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((2f * position.x / pixelWidth - 1f) * tanHalf * aspect, (2f * position.y / pixelHeight - 1f) * tanHalf, 1f);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		// Pixels from the bottom left; z is the depth in world units in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = local.z;
			if (z == 0f) z = 1e-6f;
			float x = (local.x / (z * tanHalf * aspect) + 1f) * 0.5f * pixelWidth;
			float y = (local.y / (z * tanHalf) + 1f) * 0.5f * pixelHeight;
			return new Vector3(x, y, local.z);
		}

		public void Render()
		{
		}
	}
}
