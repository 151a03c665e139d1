// The engine's part, not Unity: the start program. Reads typed commands from standard input,
// one a line, and prints the screen after each.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] Args)
        {
            int Seed = 0;
            string PrefsPath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");

            // Each flag consumes the argument after it. Any other argument, a flag with nothing
            // after it, or a --seed value that is not an integer ends in the usage message and
            // exit code 2, so "--seed x" stops here.
            for (int index = 0; index < Args.Length; index++)
            {
                if (Args[index] == "--seed" && index + 1 < Args.Length && int.TryParse(Args[index + 1], out Seed))
                {
                    index++;
                }
                else if (Args[index] == "--prefs" && index + 1 < Args.Length)
                {
                    PrefsPath = Args[++index];
                }
                else
                {
                    Console.Error.WriteLine("usage: Player [--seed N] [--prefs PATH]  (commands on standard input)");
                    return 2;
                }
            }

            Game Session = new Game(Seed, PrefsPath);
            // The first screen is printed before any input is read.
            Console.Write(Session.Screen());

            string Line;
            // Stops at end of input or once Ended turns true. Blank lines are skipped without
            // echo, and each other line is echoed trimmed after "> ".
            while (!Session.Ended && (Line = Console.ReadLine()) != null)
            {
                if (Line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + Line.Trim());
                Console.Write(Session.Run(Line));
            }
            return 0;
        }
    }
}
