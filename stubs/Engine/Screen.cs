// Stand-in for Unity's Screen: the screen size in pixels, set by the host (a portrait phone by default).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
	}
}
