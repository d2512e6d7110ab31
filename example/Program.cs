// dotnet run --project example -- [Loader|MainMenu|GameRunner|Comics|GameFaller] [--data DIR]
// Commands on standard input, one a line; the screen is printed after each. Log lines go to standard error.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Loader";
        string data = null;
        // "--data DIR" takes the next argument, and any argument not starting with "-" sets the
        // scene, the last one winning; anything else, including a trailing "--data" with no
        // folder, prints usage and exits with 2.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (!args[i].StartsWith("-"))
                scene = args[i];
            else
                return Usage();
        }
        // The scene is checked here too, so a bad name gives the usage text and exit code 2 rather
        // than the exception from Host.Start.
        if (Array.IndexOf(Scenes.Names, scene) < 0)
            return Usage();

        Host.Start(scene, data);
        Console.WriteLine(Host.Screen());

        string line;
        // Reading stops at end of input or once the game has asked to quit; each line that is run
        // is echoed before its result.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Host.Execute(line));
        }

        if (Engine.QuitRequested)
        {
            Console.WriteLine("quit (Application.Quit)");
        }
        else
        {
            // Input ran out with no quit requested, so the game is quit here as the app would be.
            Host.Quit();
            Console.WriteLine("end of input: quit");
        }
        return 0;
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: dotnet run --project example -- [" + string.Join("|", Scenes.Names) + "] [--data DIR]");
        Console.Error.WriteLine("commands: wait S | tap NAME [N] | swipe left|right|up|down | press X Y | move X Y | release | click | shake | key NAME | show");
        return 2;
    }
}
