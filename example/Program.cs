using System;
using System.IO;

// The start: points the save folder at a folder of its own, opens the first scene and reads commands from
// standard input, one a line, printing what each did.
public static class Program
{
    public static int Main(string[] args)
    {
        string save = Path.Combine(Environment.CurrentDirectory, "save");
        bool log = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--log") log = true;
        }
        var host = new GameHost(save, log ? Console.WriteLine : null);
        Console.WriteLine("started; save folder " + save);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            Console.WriteLine("> " + line);
            Console.WriteLine(host.Execute(line));
            if (host.Quit)
            {
                Console.WriteLine("the game quit");
                break;
            }
        }
        return 0;
    }
}
