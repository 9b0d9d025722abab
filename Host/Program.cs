// The start: `dotnet run --project Host [FirstScene]`, then typed commands (see Commands).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.LogSink = Console.WriteLine;
        GameStart.Boot(args.Length > 0 ? args[0] : "First");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string result = Commands.Run(line);
            if (!string.IsNullOrEmpty(result)) Console.WriteLine(result);
            if (line.Trim() == "quit") return;
        }
        Engine.Quit();
    }
}
