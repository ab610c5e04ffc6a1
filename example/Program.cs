using System;
using UnityEngine;

/// <summary>
/// Starts the game the way Unity would: scene 0, then one typed command a line as the player's
/// input, with the screen printed after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("Commands: wait S, left S, right S, jump, escape, touch left|right S, click NAME, toggle, close");
        Player.Launch();
        Console.Write(Player.Look());
        string line;
        while (!PlayerLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            string problem = Player.Do(line);
            if (problem.Length > 0)
            {
                Console.WriteLine(problem);
            }
            Console.Write(Player.Look());
        }
        Application.Quit();
    }
}
