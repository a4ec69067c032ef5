/*
 * Parses the options, opens the script or standard input, and feeds each line to a Runner. The
 * first line that is not blank or a comment decides how the game starts. If it is `scene NAME`,
 * that scene loads in place of Logo and MainMenu, and the line is echoed but not run. Otherwise
 * Start() plays the default sequence and the line then goes to Exec. Reading ends at end of input
 * or once the runner has quit.
 */
using System;
using System.IO;

/// <summary>
/// dotnet run --project host -- [--prefs FILE] [--seed N] [--debug] [SCRIPT]
/// Starts at Logo then MainMenu (or at the script's first `scene NAME`) and runs one command a line from
/// SCRIPT or standard input. PlayerPrefs live in FILE (default ./game.prefs), so a second run continues.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "game.prefs", script = null;
        int seed = 1;
        bool debug = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--prefs":
                    if (++i >= args.Length) return Usage("--prefs needs a file");
                    prefs = args[i];
                    break;
                case "--seed":
                    if (++i >= args.Length || !int.TryParse(args[i], out seed)) return Usage("--seed needs a number");
                    break;
                case "--debug":
                    debug = true;
                    break;
                case "-h":
                case "--help":
                    return Usage(null);
                default:
                    // Only one positional argument is accepted: a second one, or any unrecognised
                    // `--` option, is an error.
                    if (args[i].StartsWith("--") || script != null) return Usage("unknown argument " + args[i]);
                    script = args[i];
                    break;
            }
        }
        TextReader input;
        if (script == null) input = Console.In;
        else if (File.Exists(script)) input = new StreamReader(script);
        else return Usage("no script file " + script);

        // GetFullPath fixes the prefs file against the directory current at launch.
        Runner runner = new Runner(Path.GetFullPath(prefs), seed, debug);
        bool started = false;
        string line;
        // Quit is tested before ReadLine, so no further line is consumed after the game quits.
        while (!runner.Quit && (line = input.ReadLine()) != null)
        {
            string t = line.Trim();
            if (!started)
            {
                // Leading blank and comment lines must not trigger Start, or a later `scene NAME`
                // line could not replace the default sequence.
                if (t.Length == 0 || t.StartsWith("#")) continue;
                started = true;
                string[] a = t.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (a[0].ToLowerInvariant() == "scene" && a.Length > 1)
                {
                    runner.Print("> " + t);
                    runner.Start(a[1]);
                    continue;
                }
                runner.Start();
            }
            runner.Exec(line);
        }
        // An empty or comment-only script still plays Logo then MainMenu.
        if (!started) runner.Start();
        return 0;
    }

    static int Usage(string error)
    {
        if (error != null) Console.Error.WriteLine(error);
        Console.Error.WriteLine("usage: dotnet run --project host -- [--prefs FILE] [--seed N] [--debug] [SCRIPT]");
        Console.Error.WriteLine("commands: scene NAME | wait SECONDS | tap X Y | drag X1 Y1 X2 Y2 | click NAME | mouse X Y | key NAME |");
        Console.Error.WriteLine("          type TEXT | pause | resume | quit | prefs [PREFIX] | state      (X, Y: 854x480 layout, y down)");
        // Exit code 0 for help, 2 for a bad argument.
        return error == null ? 0 : 2;
    }
}
