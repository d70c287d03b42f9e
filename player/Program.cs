// The player: a console host that runs the game on the engine stand-in and reads commands from
// standard input, one a line. Option: --data DIR, the persistentDataPath (default under the home folder).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int at = Array.IndexOf(args, "--data");
        Shell.Start(at >= 0 && at + 1 < args.Length ? args[at + 1] : Application.persistentDataPath);
        Console.WriteLine(Shell.help);
        Console.Write(Shell.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && Shell.Run(line)) Console.Write(Shell.Screen());
    }
}
