// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode: input the host sets before a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}
	}

	/// <summary>
	/// Keys pressed and touches set by the host count for the next frame only; the mouse button
	/// and position stay as set, and its down/up flags compare with the previous frame.
	/// </summary>
	public static class Input
	{
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseHeld, mouseHeldBefore;
		static Touch[] currentTouches = new Touch[0];

		static Input() { Engine.OnReset += Reset; }

		public static Vector3 mousePosition { get; private set; }

		// Host setters.

		/// <summary>A press and release of the key: GetKeyDown is true in the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Moves the mouse and sets whether its left button (0) is held, until set again.</summary>
		public static void SetMouse(Vector3 pos, bool down)
		{
			mousePosition = pos;
			mouseHeld = down;
		}

		/// <summary>The touches of the next frame only.</summary>
		public static void SetTouches(params Touch[] touches) { currentTouches = touches ?? new Touch[0]; }

		/// <summary>Forgets every key, touch and mouse state (for tests).</summary>
		public static void Reset()
		{
			keysDown.Clear();
			mouseHeld = mouseHeldBefore = false;
			mousePosition = Vector3.zero;
			currentTouches = new Touch[0];
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			mouseHeldBefore = mouseHeld;
			currentTouches = new Touch[0];
		}

		// Game-facing queries.

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseHeldBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseHeldBefore;

		public static int touchCount => currentTouches.Length;
		public static Touch[] touches => (Touch[])currentTouches.Clone();
		public static Touch GetTouch(int index) => currentTouches[index];
	}
}
