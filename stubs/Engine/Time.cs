// Stand-in for Unity's Time: game time advanced by Engine.Frame; deltaTime is the fixed step inside FixedUpdate.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static float frameDelta;
		internal static bool inFixedUpdate;

		public static float time => (float)now;
		public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}
}
