/*
 * Handles keyboard input for the main menu and its sub-screens, and runs the menu's timed
 * animations and background task upkeep. Process picks one input handler per tick. Dev-image
 * editing comes first, then item browsing, and otherwise the screen chosen by
 * ProgramState.menuMode; after that it always checks the quit key and the timers. The handlers
 * mostly change shared static state in ProgramState and GameState. The Choose methods switch
 * menuMode and reset GameState.windowScale to 0, which ProcessTimers then grows back toward 1.
 * Generation and saving run as Tasks held in WriteUtil, and ProcessTimers replaces each one once
 * it has completed so that a new one can be started.
 */
using System;
using System.Threading.Tasks;

namespace Game
{
    class MenuProcessor
    {
        /// <summary>
        /// Used by GenerateCosmosName to pick name parts; being static, every instance draws from
        /// one sequence.
        /// </summary>
        private readonly static Random random = new();
        /// <summary>
        /// Timestamps from ProgramUtil.GetMillis of the last run of each timed step in
        /// ProcessTimers; a step runs again once the clock has moved its own interval past its
        /// stamp.
        /// </summary>
        private long lastStarTime;
        private long lastGenerationTime;
        private long lastSystemUpdate;
        private long lastCloudsUpdate;
        private long lastWindowUpdate;

        private Beeper beeper;
        private Input input;


        public MenuProcessor(Input input, Beeper beeper)
        {
            this.input = input;
            this.beeper = beeper;
        }

        /// <summary>
        /// Dev mode takes precedence over item mode, and only one input handler runs per tick; the
        /// quit key and the timers are handled in every mode.
        /// </summary>
        public void Process()
        {
            if (ProgramState.devMode)
            {
                ProcessDevMode();
            }
            else if (ProgramState.itemMode)
            {
                ProcessItemMode();
            }
            else
            {
                ProcessMenuInput();
            }

            ProcessGeneralInput();
            ProcessTimers();
        }

        private void ProcessGeneralInput()
        {
            // Checked after every mode handler, so Q requests quit on every menu screen, including
            // those where it also returns to the bar in the same tick.
            if (input.qKey) ChooseQuit();
        }

        /// <summary>
        /// The menuMode values match the Choose methods: 0 is the bar, 1 the play list, 2
        /// generation, 3 credits, 4 options and 5 delete confirmation; any other value falls back
        /// to the bar.
        /// </summary>
        private void ProcessMenuInput()
        {
            switch (ProgramState.menuMode)
            {
                case 0:
                    ProcessMenuBarInput();
                    break;
                case 1:
                    ProcessPlayInput();
                    break;
                case 2:
                    ProcessGenerationInput();
                    break;
                case 3:
                    ProcessCreditsInput();
                    break;
                case 4:
                    ProcessOptionsInput();
                    break;
                case 5:
                    ProcessConfirmDeleteInput();
                    break;
                default:
                    ProcessMenuBarInput();
                    break;
            }
        }

        private void ProcessMenuBarInput()
        {
            if (input.dKey)
            {
                beeper.BeepAcknowledge();
                ProgramState.devMode = true;
                ProgramUtil.SetMessage(ProgramState.text.GetText(ProgramState.devMode ? "devModeOn" : "devModeOff"));
            }
            else if (input.iKey)
            {
                beeper.BeepAcknowledge();
                ProgramState.itemMode = true;
                ProgramUtil.SetMessage(ProgramState.text.GetText(ProgramState.itemMode ? "itemModeOn" : "itemModeOff"));
            }
            else if (input.uKey)
            {
                beeper.BeepAcknowledge();
                // U flips unlimited building and reports its new state in the message line.
                GameState.buildUnlimited = !GameState.buildUnlimited;
                ProgramUtil.SetMessage(ProgramState.text.GetText(GameState.buildUnlimited ? "buildUnlimitedOn" : "buildUnlimitedOff"));
            }
            else if (input.pKey)
            {
                ChoosePlay();
            }
            else if (input.gKey)
            {
                ChooseGeneration();
            }
            else if (input.cKey)
            {
                ChooseCredits();
            }
            else if (input.oKey && !ProgramState.devMode)
            {
                ChooseOptions();
            }
        }

        private void ProcessPlayInput()
        {
            // Leaving uses a separate if rather than else-if, so movement and selection keys
            // pressed in the same tick are still applied.
            if (input.lKey || input.escapeKey || input.qKey || input.xKey)
            {
                beeper.BeepAcknowledge();
                ProgramState.menuMode = 0;
            }
            // Up and Down wrap around the list: with three cosmoses, Up from 0 selects 2 and Down
            // from 2 selects 0.
            if (input.upKey || input.wKey)
            {
                beeper.BeepAcknowledge();
                if (GameState.highlightedCosmos > 0)
                    GameState.highlightedCosmos--;
                else
                    GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
            }
            if (input.downKey || input.sKey)
            {
                beeper.BeepAcknowledge();
                if (GameState.highlightedCosmos < GameState.cosmosInfos.Length - 1)
                    GameState.highlightedCosmos++;
                else
                    GameState.highlightedCosmos = 0;
            }
            // Play and delete need at least one cosmos, because both index cosmosInfos with
            // highlightedCosmos.
            if (input.pKey && GameState.cosmosInfos.Length > 0)
            {
                ChooseCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
            }
            else if (input.gKey)
            {
                ChooseGeneration();
            }
            else if (input.tKey && GameState.cosmosInfos.Length > 0)
            {
                ChooseDelete();
            }
        }

        private void ProcessGenerationInput()
        {
            // While either background task is running, the normal keys are ignored and any key
            // only shows a warning, so the screen can neither be left nor start another
            // generation.
            if (WriteUtil.saveThread.Status == TaskStatus.Running || WriteUtil.generationThread.Status == TaskStatus.Running)
            {
                if (input.GetAnyKey())
                {
                    ProgramUtil.SetWarning(ProgramState.text.GetText("warnSaving"));
                }
            }
            else
            {
                // The back keys return to the bar; G, P and R are chained with else-if, so only
                // one of them acts per tick.
                if (input.lKey || input.escapeKey || input.qKey || input.xKey)
                {
                    beeper.BeepAcknowledge();
                    ProgramState.menuMode = 0;
                }
                if (input.gKey)
                {
                    // Generation also waits for savingTick to reach zero; ProcessTimers lowers
                    // that value by one every 100 ms.
                    if (ProgramState.savingTick <= 0 && WriteUtil.saveThread.Status != TaskStatus.Running
                        && WriteUtil.generationThread.Status != TaskStatus.Running)
                        Generate(GameState.desiredCosmosName);
                }
                else if (input.pKey)
                {
                    ChoosePlay();
                }
                else if (input.rKey)
                {
                    // R rerolls the proposed name without generating anything.
                    GameState.desiredCosmosName = GenerateCosmosName();
                }
            }
        }

        /// <summary>
        /// Joins a prefix and a suffix, then a space and a galaxy type, each picked at random from
        /// its Constant array; for example, picks 2, 0 and 1 give COSMOS_NAME_PREFIXES[2] +
        /// COSMOS_NAME_SUFFIXES[0] + " " + GALAXY_TYPE_NAMES[1].
        /// </summary>
        private static string GenerateCosmosName()
        {
            return Constant.COSMOS_NAME_PREFIXES[random.Next(Constant.COSMOS_NAME_PREFIXES.Length)]
                + Constant.COSMOS_NAME_SUFFIXES[random.Next(Constant.COSMOS_NAME_SUFFIXES.Length)] + " "
                + Constant.GALAXY_TYPE_NAMES[random.Next(Constant.GALAXY_TYPE_NAMES.Length)];
        }

        private void ProcessOptionsInput()
        {
            // Closing with O or any back key writes the config only if an option changed after
            // ChooseOptions cleared optionsModified.
            if (input.oKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
            {
                beeper.BeepAcknowledge();
                if (ProgramState.optionsModified)
                    WriteUtil.SaveConfig();
                ProgramState.menuMode = 0;
            }
            // The option list differs between Windows and Linux, so the wrap limit comes from
            // whichever array applies; Up from the first entry goes to the last.
            if (input.upKey || input.wKey)
            {
                beeper.BeepMessage();
                if (ProgramState.optionsChoice > 0)
                    ProgramState.optionsChoice--;
                else
                    ProgramState.optionsChoice = ((ProgramUtil.isWindows)
                        ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS).Length - 1;
            }
            else if (input.downKey || input.sKey)
            {
                beeper.BeepMessage();
                if (ProgramState.optionsChoice < ((ProgramUtil.isWindows)
                        ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS).Length - 1)
                    ProgramState.optionsChoice++;
                else
                    ProgramState.optionsChoice = 0;
            }
            else if (input.leftKey || input.aKey)
            {
                // Left steps the highlighted option down: language moves back through LANGUAGES
                // with wrap, boolean options are switched off, autosave takes the first of its two
                // values and the colours step back.
                beeper.BeepMessage();
                // The switch is on the option's name string from the platform array; a name
                // matching no case changes nothing, but it still marks the options as modified.
                switch ((ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS)[ProgramState.optionsChoice])
                {
                    case "language":
                        // languageSelector is a byte, so below zero it is set to Length - 1
                        // instead of being decremented.
                        if (ProgramState.languageSelector > 0)
                            ProgramState.languageSelector--;
                        else
                            ProgramState.languageSelector = (byte)(Constant.LANGUAGES.Length - 1);
                        // SwitchLanguage is called on every step, not only when the screen is
                        // left.
                        InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[ProgramState.languageSelector]);
                        break;
                    case "autosave":
                        // Autosave has only two settings: Left stores 10000 and Right stores
                        // 600000.
                        ProgramState.autosaveInterval = 10000;
                        break;
                    case "obfuscateSave":
                        ProgramState.obfuscatePlayerData = false;
                        break;
                    case "transitionCinematics":
                        GameState.transitionCinematics = false;
                        break;
                    case "interfaceBeep":
                        ProgramState.beeperOn = false;
                        break;
                    case "linuxWindowRefresh":
                        ProgramState.refreshLinuxTerminalOnDraw = false;
                        break;
                    case "neutralInterfaceColour":
                        // The colour cycles through 0, 1, 2, 3, 5, 6, 8, 9, 10 and 11, skipping 4
                        // and 7; any value not listed as a case, including 0, becomes 11, so Left
                        // from 0 wraps to 11 and Left from 5 gives 3.
                        switch (ProgramState.neutralInterfaceColour)
                        {
                            case 1: ProgramState.neutralInterfaceColour = 0; break;
                            case 2: ProgramState.neutralInterfaceColour = 1; break;
                            case 3: ProgramState.neutralInterfaceColour = 2; break;
                            case 5: ProgramState.neutralInterfaceColour = 3; break;
                            case 6: ProgramState.neutralInterfaceColour = 5; break;
                            case 8: ProgramState.neutralInterfaceColour = 6; break;
                            case 9: ProgramState.neutralInterfaceColour = 8; break;
                            case 10: ProgramState.neutralInterfaceColour = 9; break;
                            case 11: ProgramState.neutralInterfaceColour = 10; break;
                            default: ProgramState.neutralInterfaceColour = 11; break;
                        }
                        break;
                    case "actionInterfaceColour":
                        // The same backward cycle as the neutral colour.
                        switch (ProgramState.actionInterfaceColour)
                        {
                            case 1: ProgramState.actionInterfaceColour = 0; break;
                            case 2: ProgramState.actionInterfaceColour = 1; break;
                            case 3: ProgramState.actionInterfaceColour = 2; break;
                            case 5: ProgramState.actionInterfaceColour = 3; break;
                            case 6: ProgramState.actionInterfaceColour = 5; break;
                            case 8: ProgramState.actionInterfaceColour = 6; break;
                            case 9: ProgramState.actionInterfaceColour = 8; break;
                            case 10: ProgramState.actionInterfaceColour = 9; break;
                            case 11: ProgramState.actionInterfaceColour = 10; break;
                            default: ProgramState.actionInterfaceColour = 11; break;
                        }
                        break;
                }
                // Set even when no case matched, so leaving the screen will save the config.
                ProgramState.optionsModified = true;
            }
            else if (input.rightKey || input.dKey)
            {
                // Right mirrors Left: language moves forward with wrap, boolean options are
                // switched on, autosave takes the second value and the colours step forward.
                beeper.BeepMessage();
                switch ((ProgramUtil.isWindows ? Constant.WINDOWS_OPTIONS : Constant.LINUX_OPTIONS)[ProgramState.optionsChoice])
                {
                    case "language":
                        if (ProgramState.languageSelector < Constant.LANGUAGES.Length - 1)
                            ProgramState.languageSelector++;
                        else
                            ProgramState.languageSelector = 0;
                        InitialisationUtil.SwitchLanguage(Constant.LANGUAGES[ProgramState.languageSelector]);
                        break;
                    case "autosave":
                        ProgramState.autosaveInterval = 600000;
                        break;
                    case "obfuscateSave":
                        ProgramState.obfuscatePlayerData = true;
                        break;
                    case "transitionCinematics":
                        GameState.transitionCinematics = true;
                        break;
                    case "interfaceBeep":
                        ProgramState.beeperOn = true;
                        break;
                    case "linuxWindowRefresh":
                        ProgramState.refreshLinuxTerminalOnDraw = true;
                        break;
                    case "neutralInterfaceColour":
                        // The forward cycle: 11 wraps to 0, and any unlisted value such as 0, 4 or
                        // 7 becomes 1; for example, 3 becomes 5.
                        switch (ProgramState.neutralInterfaceColour)
                        {
                            case 1: ProgramState.neutralInterfaceColour = 2; break;
                            case 2: ProgramState.neutralInterfaceColour = 3; break;
                            case 3: ProgramState.neutralInterfaceColour = 5; break;
                            case 5: ProgramState.neutralInterfaceColour = 6; break;
                            case 6: ProgramState.neutralInterfaceColour = 8; break;
                            case 8: ProgramState.neutralInterfaceColour = 9; break;
                            case 9: ProgramState.neutralInterfaceColour = 10; break;
                            case 10: ProgramState.neutralInterfaceColour = 11; break;
                            case 11: ProgramState.neutralInterfaceColour = 0; break;
                            default: ProgramState.neutralInterfaceColour = 1; break;
                        }
                        break;
                    case "actionInterfaceColour":
                        switch (ProgramState.actionInterfaceColour)
                        {
                            case 1: ProgramState.actionInterfaceColour = 2; break;
                            case 2: ProgramState.actionInterfaceColour = 3; break;
                            case 3: ProgramState.actionInterfaceColour = 5; break;
                            case 5: ProgramState.actionInterfaceColour = 6; break;
                            case 6: ProgramState.actionInterfaceColour = 8; break;
                            case 8: ProgramState.actionInterfaceColour = 9; break;
                            case 9: ProgramState.actionInterfaceColour = 10; break;
                            case 10: ProgramState.actionInterfaceColour = 11; break;
                            case 11: ProgramState.actionInterfaceColour = 0; break;
                            default: ProgramState.actionInterfaceColour = 1; break;
                        }
                        break;
                }
                ProgramState.optionsModified = true;
            }
        }

        private void ProcessCreditsInput()
        {
            // C or any back key returns to the menu bar.
            if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
            {
                beeper.BeepAcknowledge();
                ProgramState.menuMode = 0;
            }
        }
        private void ProcessConfirmDeleteInput()
        {
            // Cancelling goes through ChoosePlay, so the cosmos list is read again and shown.
            if (input.cKey || input.lKey || input.escapeKey || input.qKey || input.xKey)
            {
                beeper.BeepAcknowledge();
                ChoosePlay();
            }
            else if (input.sKey)
            {
                beeper.BeepAcknowledge();
                // S confirms: the highlighted cosmos is deleted by its PrettyName and the
                // highlight moves up one. ChoosePlay then rereads the list and clamps the index to
                // the new length.
                WriteUtil.DeleteCosmos(GameState.cosmosInfos[GameState.highlightedCosmos].PrettyName);
                if (GameState.highlightedCosmos > 0)
                {
                    GameState.highlightedCosmos--;
                }
                ChoosePlay();
            }
        }

        /// <summary>
        /// Edits ProgramState.devImage, a 32 by 32 grid of colour values, with a cursor and a brush
        /// colour. Apart from the D/P pair, every key is checked on its own, so several edits can
        /// apply in one tick.
        /// </summary>
        private void ProcessDevMode()
        {
            if (input.dKey)
            {
                beeper.BeepAcknowledge();
                ProgramState.devMode = false;
                ProgramUtil.SetMessage(ProgramState.text.GetText(ProgramState.devMode ? "devModeOn" : "devModeOff"));
            }
            else if (input.pKey)
            {
                ChoosePlay();
            }

            // The cursor is clamped to 0..31 on both axes to fit the 32 by 32 image; unlike the
            // brush colour, it does not wrap.
            if (input.leftKey)
            {
                if (ProgramState.devCursorX > 0)
                    ProgramState.devCursorX--;
            }
            if (input.rightKey)
            {
                if (ProgramState.devCursorX < 31)
                    ProgramState.devCursorX++;
            }
            if (input.upKey)
            {
                if (ProgramState.devCursorY > 0)
                    ProgramState.devCursorY--;
            }
            if (input.downKey)
            {
                if (ProgramState.devCursorY < 31)
                    ProgramState.devCursorY++;
            }

            // Ctrl+Up and Ctrl+Down cycle the brush through 0..16 with wrap; 16 is the value
            // OutputDevImageToConsole prints as a blank.
            if (input.ctrlUpKey)
            {
                if (ProgramState.devColour > 0)
                    ProgramState.devColour--;
                else
                    ProgramState.devColour = 16;
            }
            if (input.ctrlDownKey)
            {
                if (ProgramState.devColour < 16)
                    ProgramState.devColour++;
                else
                    ProgramState.devColour = 0;
            }

            // Enter or Space paints the cell under the cursor with the brush.
            if (input.enterKey || input.spaceKey)
            {
                ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY] = ProgramState.devColour;
            }

            if (input.fKey)
            {
                // Fill is skipped when the cell already has the brush colour; with equal colours a
                // painted cell would still match, and the recursion would keep revisiting cells
                // without end.
                if (ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY] != ProgramState.devColour)
                {
                    beeper.BeepAcknowledge();
                    Fill(ProgramState.devCursorX, ProgramState.devCursorY,
                        ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY], ProgramState.devColour);
                }
            }

            if (input.gKey)
            {
                beeper.BeepAcknowledge();
                // G picks the colour under the cursor as the brush.
                ProgramState.devColour = ProgramState.devImage[ProgramState.devCursorX, ProgramState.devCursorY];
            }

            if (input.cKey)
            {
                beeper.BeepAcknowledge();
                // C clears the image by allocating a new array, so every cell becomes 0.
                ProgramState.devImage = new short[32, 32];
            }

            if (input.oKey)
            {
                beeper.BeepAcknowledge();
                // O prints the whole image.
                OutputDevImageToConsole();
            }
        }
        private void OutputDevImageToConsole()
        {
            // Writes one comma-separated line per row to standard error, scanning x inside y.
            // Colour 16 is written as a space.
            for (int y = 0; y < 32; y++)
            {
                // Cells are appended one at a time; for example, a row starting 3, 16, 0 begins
                // "3, ,0," and every row ends with a trailing comma.
                string line = "";
                for (int x = 0; x < 32; x++)
                {
                    short col = ProgramState.devImage[x, y];
                    if (col == 16)
                        line += " ,";
                    else
                        line = line + Convert.ToString(col) + ",";
                }
                Console.Error.WriteLine(line);
            }
        }

        /// <summary>
        /// Recursive four-way flood fill: a cell is painted if it lies in the 32 by 32 grid and
        /// still holds the replace colour, then its left, right, upper and lower neighbours are
        /// visited. Painting before recursing stops a cell from being entered twice, and the
        /// recursion depth is bounded by the number of matching cells, at most 1024.
        /// </summary>
        private void Fill(int x, int y, short replace, short replaceWith)
        {
            if (x >= 0 && x < 32 && y >= 0 && y < 32
                && ProgramState.devImage[x, y] == replace)
            {
                ProgramState.devImage[x, y] = replaceWith;
                Fill(x - 1, y, replace, replaceWith);
                Fill(x + 1, y, replace, replaceWith);
                Fill(x, y - 1, replace, replaceWith);
                Fill(x, y + 1, replace, replaceWith);
            }
        }

        private void ProcessItemMode()
        {
            if (input.leftKey)
            {
                if (ProgramState.debugItem > 0)
                    ProgramState.debugItem--;
            }
            if (input.rightKey)
            {
                if (ProgramState.debugItem < 255)
                    ProgramState.debugItem++;
            }
            if (input.iKey) ProgramState.itemMode = false;
        }

        /// <summary>
        /// Runs several independent timed steps, each gated on its own timestamp, so their rates do
        /// not depend on how often Process is called.
        /// </summary>
        private void ProcessTimers()
        {
            long millis = ProgramUtil.GetMillis();

            if (millis >= lastGenerationTime + 100)
            {
                // At most one task is replaced per 100 ms step. A new Task sits in the Created
                // state, which is not completed, so on the next step the save task gets its turn.
                if (WriteUtil.generationThread.IsCompleted)
                    WriteUtil.generationThread = new Task(CosmosGenerator.Start);
                else if (WriteUtil.saveThread.IsCompleted)
                    WriteUtil.saveThread = WriteUtil.GetNewSaveThread();

                // savingTick counts down one per step to zero and gates Generate.
                if (ProgramState.savingTick > 0)
                    ProgramState.savingTick--;
                lastGenerationTime = millis;
            }

            // Every 30 ms the starfield scrolls, and zoom, title and buttons ease toward their end
            // values. Zoom rises 0.01 per step up to 0.5, about 50 steps from 0; the title moves
            // 0.5 toward midScreenY - 12 and the buttons move 0.5 toward screenHeight - 4.
            if (millis >= lastStarTime + 30)
            {
                ProgramState.menuStarsX++;
                if (ProgramState.menuZoom < 0.5f)
                    ProgramState.menuZoom += 0.01f;
                if (ProgramState.menuTitlePosition < ProgramState.midScreenY - 12)
                    ProgramState.menuTitlePosition += 0.5f;
                if (ProgramState.menuButtonPosition > ProgramState.screenHeight - 4)
                    ProgramState.menuButtonPosition += -0.5f;
                lastStarTime = millis;
            }
            if (millis >= lastSystemUpdate + 30)
            {
                // The menu planet turns one degree per step and is kept within 0..359.
                if (GameState.menuPlanet != null)
                {
                    GameState.menuPlanet.angle += 1;
                    if (GameState.menuPlanet.angle >= 360) GameState.menuPlanet.angle -= 360;
                }
                lastSystemUpdate = millis;
            }
            if (millis >= lastCloudsUpdate + 100)
            {
                // The map is passed by ref, so ProcessClouds may replace the array as well as edit
                // it.
                GameUtil.ProcessClouds(ref GameState.planetCloudMap, 320, 80);
                lastCloudsUpdate = millis;
            }
            // Windows opened by the Choose methods start at scale 0 and grow 0.1 per step,
            // reaching 1 after about ten steps of just over 20 ms.
            if (millis > lastWindowUpdate + 20)
            {
                if (GameState.windowScale < 1) GameState.windowScale += 0.1f;
                lastWindowUpdate = millis;
            }
        }

        /// <summary>
        /// Rebuilds the cosmos list from ReadUtil each time the play screen opens, so deletions and
        /// new generations appear in it.
        /// </summary>
        private void ChoosePlay()
        {
            beeper.BeepAcknowledge();
            ProgramState.loading = true;
            GameState.windowScale = 0f;
            var cosmos = ReadUtil.GetCosmoses();
            CosmosInfo[] cosmosInfos = new CosmosInfo[cosmos.Length];
            // runs fills the array in step with the enumeration of found cosmoses.
            int runs = 0;
            foreach (var path in cosmos)
            {
                cosmosInfos[runs] = ReadUtil.GetCosmosInfo(path.FullName, path.Name);
                runs++;
            }
            // Sorting is skipped for an empty list, since SortCosmosInfos is called with bounds 0
            // and Length - 1.
            if (cosmosInfos.Length > 0)
            {
                GameState.cosmosInfos = ReadUtil.SortCosmosInfos(cosmosInfos, 0, cosmosInfos.Length - 1);
            }
            else
            {
                GameState.cosmosInfos = cosmosInfos;
            }
            // Keeps the highlight inside the new list: index 4 with three entries becomes 2, and a
            // negative index becomes 0.
            if (GameState.highlightedCosmos > GameState.cosmosInfos.Length - 1)
                GameState.highlightedCosmos = GameState.cosmosInfos.Length - 1;
            else if (GameState.highlightedCosmos < 0)
                GameState.highlightedCosmos = 0;
            GameState.windowScale = 0f;
            ProgramState.loading = false;
            ProgramState.menuMode = 1;
        }
        /// <summary>
        /// Resets the player before loading and enters game mode only when LoadCosmos reports
        /// success; on failure it plays an error beep and the menu stays as it is.
        /// </summary>
        private void ChooseCosmos(string prettyFileName)
        {
            GameUtil.ResetPlayer();
            if (ReadUtil.LoadCosmos(prettyFileName))
            {
                beeper.BeepAcknowledge();
                ProgramUtil.SetMessage(ProgramState.text.GetText("playing"));
                InitialiseGame();
                ProgramState.mode = Constant.PROGRAM_MODE_GAME;
            }
            else
            {
                beeper.BeepError();
            }
        }

        private void InitialiseGame()
        {
            // The seeking values are set to the current ones, so no move is pending when play
            // starts.
            GameState.seekingLocation = GameState.location;
            GameState.seekingPerspective = GameState.perspective;
            Entity entity = GameUtil.GetCurrentEntity();
            if (entity != null)
            {
                // The body goes back to the entity's last stored player position if there is a
                // current entity, and the camera is then snapped onto the body.
                GameState.bodyPosX = entity.lastPlayerX;
                GameState.bodyPosZ = entity.lastPlayerZ;
            }
            GameState.camPosX = GameState.bodyPosX;
            GameState.camPosZ = GameState.bodyPosZ;

            // These are the end values ProcessTimers eases toward, so that animation is already
            // complete if the menu is shown again.
            ProgramState.menuZoom = 0.5f;
            ProgramState.menuTitlePosition = ProgramState.midScreenY - 12;

            System system = GameUtil.GetCurrentSystem();
            bool isPirate = false;
            if (system != null && entity != null)
            {
                // The pirate check needs both a system and an entity; without either, the regular
                // station is set up.
                isPirate = GameUtil.IsEntityPiratePort(system, entity);
            }
            GameUtil.SetUp3DSpaceStation(isPirate);

            GameUtil.CheckCosmosForActiveTiles();
        }

        private void ChooseGeneration()
        {
            beeper.BeepAcknowledge();
            // justGenerated is cleared when this screen opens and set again by Generate once the
            // task has started.
            GameState.justGenerated = false;
            GameState.windowScale = 0f;
            GameState.desiredCosmosName = GenerateCosmosName();
            ProgramState.menuMode = 2;
        }
        /// <summary>
        /// Resets the player, clears the readout and stores the chosen name, then starts the
        /// generation task. The callers first make sure neither background task is running.
        /// </summary>
        private void Generate(string desiredName)
        {
            beeper.BeepAcknowledge();
            ProgramUtil.SetMessage(ProgramState.text.GetText("generateStart"));
            GameUtil.ResetPlayer();
            GameState.cosmosReadout = null;
            GameState.cosmosName = desiredName;
            // A task can only be started once, so a finished one is replaced first.
            if (WriteUtil.generationThread.IsCompleted)
                WriteUtil.generationThread = new Task(CosmosGenerator.Start);
            WriteUtil.generationThread.Start();
            GameState.justGenerated = true;
        }

        private void ChooseOptions()
        {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            // Cleared so that leaving the options screen only saves when a value changed during
            // this visit.
            ProgramState.optionsModified = false;
            ProgramState.menuMode = 4;
        }
        private void ChooseCredits()
        {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            ProgramState.menuMode = 3;
        }
        private void ChooseDelete()
        {
            beeper.BeepAcknowledge();
            GameState.windowScale = 0f;
            ProgramState.menuMode = 5;
        }
        private void ChooseQuit()
        {
            // Quitting is refused with a warning while the save task runs; otherwise the config is
            // saved and the mode becomes stopped, which ends Processor's loop.
            if (WriteUtil.saveThread.Status == TaskStatus.Running)
            {
                ProgramUtil.SetWarning(ProgramState.text.GetText("warnSaving"));
            }
            else
            {
                beeper.BeepAcknowledge();
                WriteUtil.SaveConfig();
                ProgramState.mode = Constant.PROGRAM_MODE_STOPPED;
            }
        }
    }
}
