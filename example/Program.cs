using System;

namespace Example
{
    /// <summary>
    /// Starts in GameScene and reads the player's commands from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Console.WriteLine("Commands: load SCENE [pet type], call OBJECT METHOD [ARG], set OBJECT Component.member VALUE, tap OBJECT, touch X Y [X2 Y2], stick X Y, wait SECONDS, look [OBJECT], quit");
            Host.Start(Environment.GetEnvironmentVariable("PETGAME_DATA"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Host.Execute(line);
            }
        }
    }
}
