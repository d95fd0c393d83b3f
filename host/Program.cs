// The start: builds the game's scenes in code on the Unity stand-in, runs the frame loop and reads
// typed commands, one a line, from a file (first argument) or standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Start();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { Commands.Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + e); return 1; }
            }
            // The end of the input closes the app, as quitting it would on a device.
            HostLoop.Quit();
            return 0;
        }

        /// <summary>Registers every scene and asset, then loads build index 0 as Unity does at launch.</summary>
        public static void Start()
        {
            Scenes.Register();
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.buildIndex + " " + scene.name + " (" + mode + ")");
            SceneManager.LoadScene(0);
            HostLoop.Step();
        }
    }
}
