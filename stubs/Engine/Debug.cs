// Stand-in for Unity's Debug (each log call prints a line to the console) and UnityException.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(Text(message));
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));

		static string Text(object message) => message == null ? "Null" : message.ToString();
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
