// Stands in for UnityEngine.Resources: prefabs registered by the example (Register, not Unity API), else text files beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Keeps the object and its subtree out of the scene as the prefab at this path.</summary>
		public static void Register(string path, GameObject prefab) {
			prefab.isPrefab = true;
			prefabs[path] = prefab;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance) {
			if (prefabs.TryGetValue(path, out GameObject prefab) && prefab && systemTypeInstance.IsInstanceOfType(prefab)) return prefab;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public string text {
			get {
				using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return reader.ReadToEnd();
			}
		}
	}
}
