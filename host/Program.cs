using System;

/// <summary>Starts the game at its title screen and plays it from commands typed one a line.</summary>
public static class Program
{
    public static void Main()
    {
        Runner runner = new Runner();
        runner.Log.ForEach(Console.WriteLine);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            runner.Run(line).ForEach(Console.WriteLine);
        }
    }
}
