// Stand-in for Unity's Resources and TextAsset: text files under Resources/ beside the program (or Resources.Folder).
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text) { this.text = text ?? ""; }

		public override string ToString() => text;
	}

	public static class Resources
	{
		/// <summary>Where the text files are read from: the build's copy of src/Resources unless set (tests use their own).</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Reads Resources/path.txt as a TextAsset; null when it is missing or another type is asked for.</summary>
		public static Object Load(string path, Type type)
		{
			if (type != null && !type.IsAssignableFrom(typeof(TextAsset)))
				return null;
			string file = Path.Combine(Folder, path + ".txt");
			if (!File.Exists(file))
				return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}
}
