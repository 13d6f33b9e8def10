// Stand-in for Unity's coroutine types: Coroutine, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A running StartCoroutine; yielding it waits until it ends.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;	// what the routine yielded last
		internal int resumeFrame;	// a plain yield resumes in this frame or later
		internal bool done;

		internal Coroutine() { }
	}

	/// <summary>A scene load under way (Application.LoadLevelAsync).</summary>
	public class AsyncOperation
	{
		internal string sceneName;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
