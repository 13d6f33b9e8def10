// Stand-in for Unity's Application: scene loading through Engine, quitting, and no bundle identifier (no packaged app).
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Loads the scene at the start of the next frame.</summary>
		public static void LoadLevel(string name) => Engine.RequestLoad(name);
		public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneName(index));

		/// <summary>Progress rises to 0.9 over a few frames; the scene loads once allowSceneActivation is true.</summary>
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoadAsync(name);
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoadAsync(Engine.SceneName(index));

		public static string loadedLevelName => Engine.CurrentScene ?? "";
		public static int loadedLevel => Engine.CurrentSceneIndex;

		public static string bundleIdentifier => "";

		public static void Quit() => Engine.QuitRequested = true;

		public static void OpenURL(string url) => System.Console.WriteLine("[OpenURL] " + url);
	}
}
