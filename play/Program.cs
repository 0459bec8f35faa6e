// The start: `dotnet run --project play [SCENE]` starts the game as the engine would and reads
// input commands (click, type, key, wait, show, quit) from standard input, one a line.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Host host = new Host(Console.Out);
		host.Start(null, args.Length > 0 ? args[0] : null);
		string line;
		while( !host.Finished && (line = Console.ReadLine()) != null )
		{
			host.Execute(line);
		}
		host.Quit();
		return 0;
	}
}
