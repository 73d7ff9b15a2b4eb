/*
 * Gives AssetContainer.Load one entry point for any resource type: a request for AssetContainer is
 * answered by walking the folder under the data path's Resources, and any other type goes to
 * Resources.Load. Each sub-folder becomes a nested container in turn.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// A folder of the resources as one asset: a container for each sub-folder and a TextAsset for each file
public class AssetContainer : ScriptableObject
{
	public Object[] assets;

	public static T Load<T>(string path) where T : Object
	{
		if (typeof(T) == typeof(AssetContainer))
		{
			return LoadFolder(path) as T;
		}
		return Resources.Load<T>(path);
	}

	static AssetContainer LoadFolder(string path)
	{
		string folder = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path);
		if (!Directory.Exists(folder))
		{
			// A folder that doesn't exist gives null rather than an empty container.
			return null;
		}

		AssetContainer container = CreateInstance<AssetContainer>();
		// Sub-folders come first, then files, each group in ordinal order; .meta files are skipped
		// and each file is loaded as a TextAsset by its path without extension.
		container.assets = Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal)
			.Select(d => (Object)LoadFolder(path + "/" + Path.GetFileName(d)))
			.Concat(Directory.GetFiles(folder).Where(f => Path.GetExtension(f) != ".meta").OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => (Object)Resources.Load<TextAsset>(path + "/" + Path.GetFileNameWithoutExtension(f))))
			.ToArray();
		return container;
	}
}
