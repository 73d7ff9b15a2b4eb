// Stand-in for Unity's TextAsset: the text of a resource file.
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string file)
		{
			name = Path.GetFileNameWithoutExtension(file);
			text = File.ReadAllText(file);
		}

		public string text { get; private set; }
	}
}
