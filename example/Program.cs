// The host's part: starts the game the way Unity would load its first scene, then plays the commands read from
// standard input (tap, click NAME, drag NAME DX DY, wait SECONDS, focus on|off, key escape, quit), printing the
// screen after each.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        int width = 640, height = 1136;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--eu") WJUtils.IsEUPlayerForStandIn = true; // the player counts as living in the EU
            else if (args[i] == "--screen" && i + 1 < args.Length && args[i + 1].Split('x') is [var w, var h]
                     && int.TryParse(w, out width) && int.TryParse(h, out height)) i++;
            else
            {
                Console.Error.WriteLine("usage: Example [--data DIR] [--screen WxH] [--eu]");
                return 2;
            }
        }
        StandIn.Reset(data);
        StandIn.SetScreen(width, height);
        Registry.RegisterAll();
        Registry.Start();
        StandIn.Frames(0.2f);
        Console.WriteLine(Player.Describe());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "quit") break;
            if (line.Trim().Length == 0) continue;
            string error = Player.Run(line);
            Console.WriteLine(error ?? Player.Describe());
        }
        PlayerPrefs.Save();
        return 0;
    }
}
