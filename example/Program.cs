using System;

/// <summary>
/// Starts the game: builds the scene, prints the screen, then plays typed commands, one a line.
/// The first argument is the save folder (default: save), so that two runs can share one.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host host = new Host(args.Length > 0 ? args[0] : "save");
        Console.Write(host.Opening);
        string line;
        while (!host.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(host.Run(line));
        }
    }
}
