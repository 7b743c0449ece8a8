// Starts the game at its first scene and reads the host's commands from standard input, one a line, until its end.
using System;

public static class Program {
	public static void Main(string[] args) {
		Host host = new Host(null, args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		host.Start();
		host.Wait(0.1f);
		string line;
		while ((line = Console.ReadLine()) != null && host.Run(line)) { }
	}
}
