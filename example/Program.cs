// The example host's entry: dotnet run --project example -- sheep|mahjong [port]
// (port: the game-server stand-in's, reached through http_proxy). Commands come on standard input.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1 || args[0] != "sheep" && args[0] != "mahjong")
		{
			Console.Error.WriteLine("usage: example sheep|mahjong [port]");
			return 2;
		}
		if (args.Length > 1) Environment.SetEnvironmentVariable("http_proxy", "http://localhost:" + int.Parse(args[1]));
		Host.Start(args[0]);
		string line;
		while (UnityEngine.Engine.Running && (line = Console.ReadLine()) != null)
			if (!Host.Do(line)) break;
		return 0;
	}
}
