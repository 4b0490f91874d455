using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The Unity player's part: `dotnet run --project example -- [save folder]`. Sets the save folder,
/// registers the build list, loads scene 0, runs frames, then plays typed lines from stdin.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        folder = Path.GetFullPath(folder);
        Directory.CreateDirectory(folder);
        EngineHost.SetPersistentDataPath(folder);

        Scenes.Register();
        Console.WriteLine(HostInput.Start());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            if (line.Equals("quit", StringComparison.OrdinalIgnoreCase))
                break;
            Console.WriteLine(HostInput.Do(line));
        }
        return 0;
    }
}
