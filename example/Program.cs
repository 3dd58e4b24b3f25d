// The example host's start: dotnet run --project example -- <Scene> [easy|hard], then one command a line.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: dotnet run --project example -- <Scene> [easy|hard] < commands");
            return 2;
        }
        Host.Start(args[0], args.Length > 1 ? args[1] : "hard");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Command(line);
        }
        return 0;
    }
}
