// The host that stands in for Unity's player: registers the scenes and prefabs, loads scene 0 and runs frames for typed commands.
using System;

public static class Program
{
	// The game arguments reach RBC through Environment.GetCommandLineArgs()
	public static void Main(string[] args)
	{
		Scenes.Register();
		Prefabs.Register();
		Commands commands = new Commands(Console.Out);
		commands.Start();
		commands.Run(Console.In);
	}
}
