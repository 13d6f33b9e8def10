// Stand-in for Unity's Camera: an orthographic camera looking along +z from its transform position (rotation ignored).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the height of the view, in world units.</summary>
		public float orthographicSize = 5f;

		/// <summary>The enabled camera on an active object tagged "MainCamera" (the first found), or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		/// <summary>Width over height of the screen.</summary>
		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

		float UnitsPerPixel => 2f * orthographicSize / (Screen.height > 0 ? Screen.height : 1);

		/// <summary>Screen pixels (0,0 bottom left) to world; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * k, c.y + (p.y - Screen.height / 2f) * k, c.z + p.z);
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3((p.x - c.x) / k + Screen.width / 2f, (p.y - c.y) / k + Screen.height / 2f, p.z - c.z);
		}
	}
}
