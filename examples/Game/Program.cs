using System;
using System.Linq;
using FMODUnity;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The start: loads the game scene (or, with "showcase", the showcase scene), then plays the
    /// engine's part, reading the host's commands from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.FirstOrDefault() == "showcase")
                Scenes.BuildShowcase();
            else
                Scenes.BuildGame();
            Host.reports.Add(() => "sounds: " + string.Join(", ", RuntimeManager.liveInstances));
            Host.Run(Console.In, Console.Out);
        }
    }
}
