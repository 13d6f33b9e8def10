using UnityEngine;

/// <summary>
/// "HomeScene": the title, the play / more-app / rate / settings buttons, the settings panel with the
/// sound toggles (their sprite shows on or off, as a tk2d toggle's state objects would), the hidden
/// more-app view.
/// </summary>
public static class HomeScene
{
	public static void Build()
	{
		Persistent.Ensure();
		Make.MainCamera();

		HomeSceneController home = Make.Add<HomeSceneController>("HomeController");
		home.titleObject = Make.Sprite("Title", null, "title").gameObject;
		home.titleObject.transform.localPosition = new Vector3(0, 3, 0);

		Transform buttons = Make.Obj("PlayButtons").transform;
		home.playButtonObject = Art(Make.Button("PlayChallenge", buttons, home, "PlayChallenge"), "button_challenge", 0, 0);
		Art(Make.Button("PlayArcade", buttons, home, "PlayArcade"), "button_arcade", 0, -1.5f);
		Art(Make.Button("MoreApp", buttons, home, "ShowMoreApp"), "button_moreapp", 1.5f, -4);
		Art(Make.Button("Rate", buttons, home, "ShowRate"), "button_rate", 0, -4);

		HomeSettingPanel settings = Make.Add<HomeSettingPanel>("SettingPanel");
		Art(Make.Button("Settings", buttons, settings, "ToggleSetting"), "button_setting", -1.5f, -4);
		tk2dSprite background = Make.Sprite("Background", settings.transform, "setting_panel");
		background.transform.localScale = Vector3.zero;
		settings.background = background.gameObject;
		home.audioSFXToggle = Toggle("SFXToggle", background.transform, home, "OnSFXToggle", "sfx", 0.5f);
		home.audioBGMToggle = Toggle("BGMToggle", background.transform, home, "OnBGMToggle", "bgm", -0.5f);

		home.moreAppView = Make.Obj("MoreAppView", null, false);
		Make.Sprite("Panel", home.moreAppView.transform, "moreapp_panel");
	}

	/// <summary>Gives a button its placeholder sprite and a place in the column.</summary>
	static GameObject Art(tk2dUIItem button, string sprite, float x, float y)
	{
		GameObject go = button.gameObject;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<tk2dSprite>().SetSprite(sprite);
		return go;
	}

	/// <summary>An on/off button (on: the bus is not muted) that sends method to target with itself when toggled.</summary>
	static tk2dUIToggleButton Toggle(string name, Transform parent, Component target, string method, string sprite, float y)
	{
		GameObject go = Make.Obj(name, parent, new Vector3(0, y, 0));
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<MeshRenderer>();
		tk2dSprite look = go.AddComponent<tk2dSprite>();
		look.SetSprite(sprite + "-on");
		tk2dUIToggleButton toggle = go.AddComponent<tk2dUIToggleButton>();
		toggle.isOn = true;
		toggle.sendMessageTarget = target.gameObject;
		toggle.SendMessageOnToggleMethodName = method;
		toggle.OnToggle += t => look.SetSprite(sprite + (t.IsOn ? "-on" : "-off"));
		return toggle;
	}
}
