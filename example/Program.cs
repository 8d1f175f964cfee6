using System;

/// <summary>
/// Starts the board scene, shows it, then reads one input event a line from standard input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.StartBoard();
		Console.Write(Scenes.ScreenText());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Scenes.OnInput(line);
		}
	}
}
