using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example -- [Game|Tutorial|Achievement|Menu], then one command a
/// line on standard input (see README.md).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        var session = new Session(Console.Out);
        session.Start(args.Length > 0 ? args[0] : "Game");

        string line;
        while ((line = Console.In.ReadLine()) != null) session.Run(line);
    }
}
