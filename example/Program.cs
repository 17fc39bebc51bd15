// The host's part of Unity: registers the scenes, loads the first one (Menu2, or the one named on
// the command line), runs its first frame and then takes a player's input, a line each:
//   click NAME | wait SECONDS | show | call NAME Component.Member [args] |
//   set NAME Component.member value | raise EventType [Member=value ...] | quit
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Register();
            Host.LoadScene(args.Length > 0 ? args[0] : Scenes.MenuSceneName);
            Host.Step();
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                Commands.Run(line);
            }
            // Unity writes PlayerPrefs to disk when the application quits.
            PlayerPrefs.Save();
        }
    }
}
