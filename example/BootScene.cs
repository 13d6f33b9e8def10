using UnityEngine;

/// <summary>
/// The boot scene: Bootstraping (kept; its bundle check quits, as the stand-in reports no bundle
/// identifier), the kept canvas, and the loading bar that activates "HomeScene" once it is full.
/// </summary>
public static class BootScene
{
	public static void Build()
	{
		Make.Add<Bootstraping>("Boot");
		BuildLoadingOnly();
	}

	/// <summary>The loading scene's objects without Bootstraping, so the bar can be watched working.</summary>
	public static void BuildLoadingOnly()
	{
		Make.MainCamera();

		GameObject canvas = Make.Obj("Canvas");
		canvas.AddComponent<KeepCamvas>().canvas = canvas.AddComponent<Canvas>();

		LoadingSceneController loading = Make.Add<LoadingSceneController>("Loading");
		GameObject bar = Make.Obj("LoadingBar", loading.transform, new Vector3(0, -2, 0));
		bar.AddComponent<MeshRenderer>();
		loading.loadingBar = bar.AddComponent<tk2dClippedSprite>();
		loading.loadingBar.SetSprite("loading_bar");
		loading.loadingBar.clipTopRight = new Vector2(0, 1);
		loading.iconMoveRange = new Vector2(-2, 2);
		loading.loadingIcon = Make.Sprite("LoadingIcon", loading.transform, "loading_icon").transform;
		loading.loadingIcon.localPosition = new Vector3(-2, -1, 0);
		loading.textLoading = Make.Text("TextLoading", loading.transform, "Loading...").gameObject;
	}
}
