// The UI-example scene: LeanTween's sample (UIExampleCS) tweening a UI button on a canvas, with a text
// that reads out the button's state.
using UnityEngine;
using UnityEngine.UI;

public static class UIExampleScene
{
	public static void Build()
	{
		Make.MainCamera();

		GameObject canvas = Make.Obj("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject buttonGo = Make.Obj("Button", canvas.transform);
		RectTransform button = buttonGo.AddComponent<RectTransform>();
		Image image = buttonGo.AddComponent<Image>();
		Make.Text("Text", button, "Button");

		UIExampleCS example = Make.Add<UIExampleCS>("UIExample");
		example.button = button;

		Mirror.Add(null, new Vector3(0, -3, 0), () =>
			"button at " + button.anchoredPosition + " turned " + (int)System.Math.Round(button.localEulerAngles.z) + " scale " + button.localScale
			+ " colour " + image.color + "; UIExample at " + example.transform.position, "Readout");
	}
}
