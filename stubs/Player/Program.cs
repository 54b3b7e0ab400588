// The game's start: runs a scene file of player commands (or the commands on standard input).
using System;
using System.IO;
using UnityEngine;

namespace ScenePlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0 && !File.Exists(args[0]))
            {
                Console.Error.WriteLine("no scene file " + args[0]);
                return 1;
            }
            using (TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In)
                new SceneRunner(Console.Out).Run(input);
            PlayerPrefs.Save();
            return 0;
        }
    }
}
