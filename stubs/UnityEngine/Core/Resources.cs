// Stand-in for Unity's Resources: text from files under DataPath/Resources, prefabs from the host's builders,
// textures as blank placeholders named after their path; each asset is loaded once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object asset;
			if (!loaded.TryGetValue(key, out asset))
			{
				asset = Find(path, systemTypeInstance);
				if (asset != null)
					loaded[key] = asset;
			}
			return asset;
		}

		static Object Find(string path, Type type)
		{
			if (type == typeof(GameObject))
				return Engine.BuildPrefab(path);
			if (type == typeof(TextAsset))
			{
				string folder = Path.Combine(Engine.DataPath, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
				return files.Length == 0 ? null : new TextAsset(files[0]);
			}
			if (!typeof(Texture).IsAssignableFrom(type))
				return null;
			Texture texture = type == typeof(MovieTexture) ? (Texture)new MovieTexture() : new Texture2D(1, 1);
			texture.name = path;
			return texture;
		}
	}
}
