// The console host that plays Unity's part for the game's scripts: `--prefs FILE` (saved game), `--seed N`, then typed commands.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = null;
        // Without --seed, runs differ because the seed comes from the tick count.
        int seed = Environment.TickCount;
        // Arguments are read in pairs. An unknown flag, a flag with no value, or "--seed abc"
        // prints usage and exits with 2.
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 < args.Length && args[i] == "--prefs") prefs = args[i + 1];
            else if (!(i + 1 < args.Length && args[i] == "--seed" && int.TryParse(args[i + 1], out seed)))
            {
                Console.Error.WriteLine("usage: host [--prefs FILE] [--seed N]");
                return 2;
            }
        }
        GameHost.Setup(prefs, seed);
        // The help line is shown only at an interactive console.
        if (!Console.IsInputRedirected) Console.WriteLine("commands: " + GameHost.Commands + "\nstart with: scene Welcome");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            // Piped commands are echoed so the transcript shows which command produced each
            // output.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Console.Write(GameHost.Run(line));
            if (line.Trim() == "quit") return 0;
        }
        // At end of input, quit is run as if typed, so its output still appears.
        Console.Write(GameHost.Run("quit"));
        return 0;
    }
}
