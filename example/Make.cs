using UnityEngine;

/// <summary>
/// Makes the placeholder objects the scene builders put together: what a scene file would hold,
/// with blank art (a sprite is its name, a text its string).
/// </summary>
public static class Make
{
	static Transform templates;

	/// <summary>An inactive root kept through scene loads: prefab templates live under it and never wake.</summary>
	public static Transform Templates
	{
		get
		{
			if (templates == null)
			{
				GameObject root = new GameObject("~Templates");
				root.SetActive(false);
				Object.DontDestroyOnLoad(root);
				templates = root.transform;
			}
			return templates;
		}
	}

	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static tk2dSprite Sprite(string name, Transform parent, string sprite = "")
	{
		tk2dSprite s = Rendered<tk2dSprite>(name, parent);
		s.SetSprite(sprite);
		return s;
	}

	public static tk2dTextMesh Text(string name, Transform parent, string text = "")
	{
		tk2dTextMesh t = Rendered<tk2dTextMesh>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A scene button: a collider and a tk2dUIItem that sends method to target when pressed.</summary>
	public static tk2dUIItem Button(string name, Transform parent, Component target, string method)
	{
		return Clickable(Obj(name, parent), target.gameObject, method);
	}

	/// <summary>A scene button whose call carries a fixed argument, as a scene file keeps it with the button.</summary>
	public static tk2dUIItem Button(string name, Transform parent, System.Action call)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<ButtonCall>().call = call;
		return Clickable(go, go, "Call");
	}

	static tk2dUIItem Clickable(GameObject go, GameObject target, string method)
	{
		go.AddComponent<BoxCollider2D>();
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	/// <summary>A component drawn by a MeshRenderer beside it (a sprite or a text).</summary>
	static T Rendered<T>(string name, Transform parent) where T : Component
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<T>();
	}

	/// <summary>A Unity TextMesh (the plain one, not tk2d's) with a MeshRenderer.</summary>
	public static TextMesh UnityText(string name, Transform parent, string text = "")
	{
		TextMesh t = Rendered<TextMesh>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A sprite animator on go with its own library of non-looping clips, each frames long at 30 fps.</summary>
	public static tk2dSpriteAnimator Animator(GameObject go, int frames, params string[] clips)
	{
		tk2dSpriteAnimation library = go.AddComponent<tk2dSpriteAnimation>();
		foreach (string clip in clips)
			library.clips.Add(new tk2dSpriteAnimationClip { name = clip, frameCount = frames, fps = 30 });
		tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
		animator.Library = library;
		return animator;
	}

	/// <summary>The main camera: orthographic, size 5, tagged "MainCamera", at (0, 0, -10) unless placed.</summary>
	public static Camera MainCamera(string name = "Main Camera", Transform parent = null)
	{
		GameObject go = Obj(name, parent, new Vector3(0, 0, -10));
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographicSize = 5;
		return cam;
	}

	public static GameObject Template(string name)
	{
		return Obj(name, Templates);
	}
}

/// <summary>The call a button with a fixed argument makes when clicked.</summary>
public class ButtonCall : MonoBehaviour
{
	public System.Action call;

	void Call()
	{
		call();
	}
}
