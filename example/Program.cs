using System;

/// <summary>Starts the game in the lobby and plays the commands read from standard input.</summary>
public static class Program
{
	public static void Main()
	{
		var player = new Player();
		Console.WriteLine("Lobby loaded. Commands: wait S, show, click NAME, tap X Y, toggle NAME on|off, slide NAME V, drag NAME DX, tilt X Y, key K, quit");
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string said = player.Do(line);
			if (said.Length > 0) Console.WriteLine(said.TrimEnd());
		}
	}
}
