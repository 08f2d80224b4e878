/*
 * Sets default settings, chooses the language text, and builds random star and cloud maps.
 * ResetSettings applies the defaults and installs the British English text through SwitchLanguage.
 * GenerateStarField returns a new map to the caller, while GenerateClouds stores its three maps in
 * GameState. Both draw from this class's own random generator.
 */
using System;

namespace Game
{
    class InitialisationUtil
    {
        private static readonly Random random;

        static InitialisationUtil()
        {
            random = new Random();
        }

        public static void ResetSettings()
        {
            SwitchLanguage("en-gb");
            ProgramState.squished = false;
            GameState.cosmosName = "no_name";
            GameState.buildUnlimited = false;
            ProgramState.refreshLinuxTerminalOnDraw = true;
            ProgramState.autosaveInterval = 600000;
            ProgramState.windowX = 400;
            ProgramState.windowY = 40;
            ProgramState.obfuscatePlayerData = true;
            GameState.transitionCinematics = true;
            ProgramState.beeperOn = true;
            ProgramState.neutralInterfaceColour = 6;
            ProgramState.actionInterfaceColour = 1;
        }

        public static void SwitchLanguage(string language)
        {
            // Only "en-us" is matched; every other string, null included, falls back to "en-gb".
            // The language actually set is stored, not the one requested.
            switch (language)
            {
                case "en-us":
                    ProgramState.language = language;
                    ProgramState.text = new TextEnUs();
                    break;
                default:
                    ProgramState.language = "en-gb";
                    ProgramState.text = new TextEnGb();
                    break;
            }
            // The selector is set to the position of the language in LANGUAGES. If the language is
            // not in that list, the selector keeps its previous value.
            for (byte i = 0; i < Constant.LANGUAGES.Length; i++)
            {
                if (Constant.LANGUAGES[i].Equals(ProgramState.language))
                {
                    ProgramState.languageSelector = i;
                    break;
                }
            }
        }

        public static byte[,] GenerateStarField(int screenWidth, int screenHeight)
        {
            // The map is indexed [column, row].
            var starMap = new byte[screenWidth, screenHeight];
            for (short x = 0; x < screenWidth; x++)
            {
                for (short z = 0; z < screenHeight; z++)
                {
                    // Each cell has a 1 in 50 chance of each star value 1, 2 or 3, so about 6
                    // percent of cells hold a star and the rest stay 0.
                    switch (random.Next(50))
                    {
                        case 0:
                            starMap[x, z] = 1;
                            break;
                        case 1:
                            starMap[x, z] = 2;
                            break;
                        case 2:
                            starMap[x, z] = 3;
                            break;
                    }
                }
            }
            return starMap;
        }

        public static void GenerateClouds()
        {
            // The moon, planet and gas-giant maps differ only in size and seed count. The gas
            // giant uses the planet's 320 by 80 grid with four times the seeds, so its cover is
            // denser.
            GameState.moonCloudMap = GenerateClouds(160, 40, 32);
            GameState.planetCloudMap = GenerateClouds(320, 80, 64);
            GameState.gasGiantCloudMap = GenerateClouds(320, 80, 256);
        }

        private static bool[,] GenerateClouds(int width, int depth, int seeds)
        {
            var cloudMap = new bool[width, depth];
            for (var i = 0; i < seeds; i++)
            {
                var newX = random.Next(0, width);
                var newZ = random.Next(0, depth);
                // Each seed makes a 32-step random walk. A step moves right with chance 10 in 20,
                // left 8 in 20, and up or down 1 in 20 each, so clouds form mostly horizontal
                // streaks. The start cell itself is marked only if the walk returns to it.
                for (var j = 0; j < 32; j++)
                {
                    var rand = random.Next(0, 20);
                    if (rand < 10)
                    {
                        newX++;
                    }
                    if (rand == 10)
                    {
                        newZ++;
                    }
                    if (rand == 11)
                    {
                        newZ--;
                    }
                    if (rand > 11)
                    {
                        newX--;
                    }
                    // Steps wrap around both edges. For example, x = width becomes 0 and z = −1
                    // becomes depth − 1, so every mark stays inside the map.
                    if (newX > width - 1)
                    {
                        newX -= width;
                    }
                    if (newX < 0)
                    {
                        newX += width;
                    }
                    if (newZ > depth - 1)
                    {
                        newZ -= depth;
                    }
                    if (newZ < 0)
                    {
                        newZ += depth;
                    }
                    cloudMap[newX, newZ] = true;
                }
            }
            return cloudMap;
        }
    }
}
