// Stand-in for Unity's Application: level loading through Engine's scenes, quitting, URLs and folders.
namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; }

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string dataPath { get { return Engine.DataPath; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }

		// The level loads once the current frame has ended.
		public static void LoadLevel(string name)
		{
			Engine.LoadLater(name);
		}

		public static void LoadLevel(int index)
		{
			Engine.LoadLater(Engine.SceneName(index));
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		public static void OpenURL(string url)
		{
			Engine.Print("open: " + url);
		}
	}
}
