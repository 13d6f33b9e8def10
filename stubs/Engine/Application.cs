// Stand-in for Unity's Application: scene loading through Engine, quitting, and no bundle identifier (no packaged app).
namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Loads the scene at the start of the next frame.</summary>
		public static void LoadLevel(string name) => Engine.RequestLoad(name);

		/// <summary>Progress rises to 0.9 over a few frames; the scene loads once allowSceneActivation is true.</summary>
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoadAsync(name);

		public static string bundleIdentifier => "";

		public static void Quit() => Engine.QuitRequested = true;
	}
}
