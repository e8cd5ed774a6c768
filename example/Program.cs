// The program's start: boots the game and runs the commands read from standard input, one a line.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Host.Run(line);
        }
    }
}
