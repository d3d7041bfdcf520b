// Runs the game server's stand-in alone: dotnet run --project stubs/GameServer -- [PORT] [DATA_DIR]
// (written for this project; see GameServer.cs). It serves until the process is stopped (Ctrl+C).
using System;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		var server = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null);
		Console.WriteLine("GameServer: " + server.Url + " (data: " + server.DataDir + ")");
		Thread.Sleep(Timeout.Infinite);
	}
}
