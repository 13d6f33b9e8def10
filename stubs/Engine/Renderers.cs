// Stand-in for Unity's renderers, sprites, text meshes, particles, audio clips, canvas and WWW: plain data, nothing is drawn or played.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { name = texture != null ? texture.name : "" };
	}

	public class AudioClip : Object { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Takes what it is asked to do (emit, play, stop) and draws nothing.</summary>
	public class ParticleSystem : Component
	{
		public void Emit(int count) { }

		public void Play(bool withChildren = true) { }

		public void Stop() { }
	}

	public class Canvas : Behaviour { }

	/// <summary>A UI transform; anchoredPosition is the local x and y.</summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}

	/// <summary>No network here: every request is done at once and failed.</summary>
	public class WWW
	{
		public string error { get; }

		public WWW(string url)
		{
			error = "no network: " + url;
		}

		public void LoadImageIntoTexture(Texture2D texture) { }
	}
}
