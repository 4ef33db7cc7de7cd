using System;

/// <summary>
/// Plays Unity's part: builds the menu, then turns each typed line into the player's input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "playerprefs.txt");
        Console.WriteLine("Commands: tap, type, key, axis, slide, go, wait, show, inspect, quit.");
        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line))
        {
        }
    }
}
