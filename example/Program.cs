using System;
using UnityEngine;

/// <summary>
/// Starts the game: loads the scene, then reads one command a line until the input ends or the game
/// quits. Log lines of the game and the stand-ins print as they come.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.WriteLine(Host.Commands);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            host.Run(line);
        }
    }
}
