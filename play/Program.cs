// The start program: it does the host's part. It registers the menu scene and a battle scene
// under each level's name, loads "menu" and takes the typed commands of StandIn.Host.
using System;
using StandIn;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        public static void Main()
        {
            Boot();
            Console.WriteLine("commands: show, click PATH, wait SECONDS, quit");
            Host.Run(Console.In, Console.Out);
        }

        /// <summary>
        /// One run of the game with a fresh set of data assets.
        /// </summary>
        public static void Boot()
        {
            Application.bundleIdentifier = "com.studioalpha.zombiegangs";
            var assets = new GameAssets();
            Host.RegisterScene("menu", () => MenuScene.Build(assets));
            foreach (GangData gang in assets.gangs)
            {
                foreach (LevelData.LevelInfo level in gang.levels.levels)
                    Host.RegisterScene(level.name, () => BattleScene.Build(assets));
            }
            Host.Boot("menu");
        }
    }
}
