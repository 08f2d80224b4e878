/*
 * Drives whole cosmos lifecycles through the real menu and game processors. Each test generates a
 * cosmos into a fresh temporary data folder, then lists, plays, saves, reloads or deletes it by
 * feeding single key presses. The constructor resets the shared static settings, program state and
 * worker tasks so every test starts in menu mode, and Dispose deletes the folder and all saves in
 * it. Press is the unit of interaction, and Generate and Play are built from it. Saves and
 * generations are waited on through WriteUtil's tasks before files or state are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Game {
	/// <summary>
	/// Generating, listing, playing, saving and deleting a cosmos, driven through the menu and
	/// game processors one frame at a time, with the saves in a temporary data folder.
	/// </summary>
	public class WorldTests : IDisposable {
		private readonly Input input = new Input();
		private readonly MenuProcessor menu;
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own folder name and
		/// never sees another test's saves.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid());

		public WorldTests() {
			InitialisationUtil.ResetSettings();
			// Playing sets up the 3D station from the loaded textures.
			Constant.BUILDING_IMAGES.Clear();
			Resource.Load();
			GameState.transitionCinematics = false;
			// Autosave timing is reset here, and only the autosave test sets a non-zero interval.
			ProgramState.autosaveInterval = 0;
			ProgramState.savingTick = 0;
			ProgramState.menuMode = 0;
			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			ProgramUtil.dataPath = folder;
			GameState.highlightedCosmos = 0;
			// Fresh tasks for each test, so a Wait never observes a previous test's work. The
			// generation task is built with new Task, which does not run until it is started.
			WriteUtil.saveThread = WriteUtil.GetNewSaveThread();
			WriteUtil.generationThread = new Task(CosmosGenerator.Start);
			menu = new MenuProcessor(input, new Beeper());
		}

		public void Dispose() {
			// The recursive delete removes every save written during the test. Directory.Delete
			// throws if the folder does not exist.
			Directory.Delete(folder, true);
		}

		private void Press(Action<Input> key) {
			// Clearing keyLock first lets each scripted press be handled as a fresh key.
			ProgramState.keyLock = false;
			key(input);
			menu.Process();
			// Input is reset after the frame, so the key is seen by exactly one Process call.
			input.Reset();
		}

		/// <summary>
		/// Menu G opens the generation screen, G generates, and the readout appears when done.
		/// </summary>
		private string Generate() {
			Press(i => i.gKey = true);
			// R draws another name while this one is already saved.
			while (File.Exists(WriteUtil.GetCosmosPath(GameState.desiredCosmosName))) {
				Press(i => i.rKey = true);
			}
			// The name is captured before G, so the caller gets the name the cosmos is generated
			// under.
			string name = GameState.desiredCosmosName;
			Press(i => i.gKey = true);
			// This blocks until background generation finishes, and only then is the readout
			// checked.
			WriteUtil.generationThread.Wait();
			Assert.NotNull(GameState.cosmosReadout);
			return name;
		}

		/// <summary>
		/// P lists the saves and P plays the highlighted one.
		/// </summary>
		private void Play(string name) {
			Press(i => i.pKey = true);
			// The test does not fix the order of the listed saves, so the index is found by name.
			// FindIndex gives -1 when nothing matches.
			GameState.highlightedCosmos = Array.FindIndex(GameState.cosmosInfos, c => c.PrettyName == name);
			Press(i => i.pKey = true);
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
		}

		private static string SavedText(string name) {
			// The file is read as raw bytes and decoded as UTF-8, so a plain substring search
			// shows whether a text was written readably.
			return Encoding.UTF8.GetString(File.ReadAllBytes(WriteUtil.GetCosmosPath(name)));
		}

		private static void SaveWithF5() {
			// A separate GameProcessor with F5 held runs one game frame. The Wait ensures the file
			// is complete before any test reads it.
			var game = new GameProcessor(new Input { f5Key = true }, new Beeper());
			ProgramState.keyLock = false;
			game.Process();
			WriteUtil.saveThread.Wait();
		}

		[Fact]
		public void GeneratedCosmosMeetsTheRulesTheCodeReliesOn() {
			string name = Generate();
			var systems = GameState.systems;
			Assert.True(GameState.systemCount >= 64);
			for (int i = 0; i < GameState.systemCount; i++) {
				var s = systems[i];
				// Links must be symmetric: if system i links north to n, n must link south back to
				// i, and likewise east and west. A value of -1 means no link.
				Assert.True(s.n == -1 || systems[s.n].s == i);
				Assert.True(s.s == -1 || systems[s.s].n == i);
				Assert.True(s.e == -1 || systems[s.e].w == i);
				Assert.True(s.w == -1 || systems[s.w].e == i);
			}
			// The first body of the start system must have one of this fixed set of type values.
			Assert.Contains(systems[0].entities[0].type, new byte[] { 1, 2, 3, 4, 7 });
			Assert.NotNull(systems[0].entities[1]);
			Assert.Empty(GameState.transmissions);
			Assert.Contains(systems[GameState.lintorianSystem].entities, e => e.name == "Lintor Prime");
			Assert.Contains(systems[GameState.beeboopSystem].entities, e => e.name == "Beep bop");
			Assert.Contains(systems[GameState.grogSystem].entities, e => e.name == "Grog α");
			Assert.True(Array.FindAll(systems, s => s.type == 3).Length >= 2);
			Assert.Contains(systems, s => Array.Exists(s.entities, e => GameUtil.IsEntityPiratePort(s, e)));

			// A dock is reachable from the start over the links, and every collectible lies somewhere.
			var reached = new HashSet<int> { 0 };
			// This is a breadth-first walk from system 0. reached holds visited indices and queue
			// holds those still to scan, and HashSet.Add returning false stops revisits.
			var queue = new Queue<int>(reached);
			bool dock = false;
			var collectibles = new HashSet<byte>();
			while (queue.Count > 0) {
				var s = systems[queue.Dequeue()];
				foreach (var e in s.entities) {
					// Only each body's editable area is scanned, noting ground value 104 and every
					// distinct air value of 240 or above.
					for (int x = 0; x < e.GetWidth(); x++) {
						for (int z = 0; z < e.GetEditableDepth(); z++) {
							dock |= e.GetGroundRaw(x, z) == 104;
							if (e.GetAirRaw(x, z) >= 240) collectibles.Add(e.GetAirRaw(x, z));
						}
					}
				}
				foreach (int next in new[] { s.n, s.s, s.e, s.w }) {
					if (next != -1 && reached.Add(next)) queue.Enqueue(next);
				}
			}
			Assert.True(dock);
			// Reaching every system proves the link graph is connected from the start. Across it,
			// 16 distinct high air values must be found.
			Assert.Equal(GameState.systemCount, reached.Count);
			Assert.Equal(16, collectibles.Count);
			Assert.Contains(ReadUtil.GetCosmoses(), f => f.Name.StartsWith(name));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SaveThenLoadGivesBackWorldAndPlayer(bool obfuscate) {
			ProgramState.obfuscatePlayerData = obfuscate;
			string name = Generate();
			Play(name);
			Assert.Equal(0, GameState.inSystem);
			Assert.Equal(0, GameState.inEntity);

			// Each kind of state gets a recognisable value, so the reload can be checked field by
			// field.
			GameState.systems[0].entities[0].SetAirRaw(5, 6, Constant.TILE_REFINERY);
			GameState.systems[2].flag = 4;
			GameState.chits = 1234;
			// The body position and the entity's stored last position are both set to 7, so the
			// check holds whichever one the load restores from.
			GameState.bodyPosX = GameState.systems[0].entities[0].lastPlayerX = 7;
			GameState.captainsLog[0] = "a note to find";
			GameState.room = 9;
			InventoryUtil.Give(GameState.inventory, Constant.ITEM_IRD_BAR, 3);
			GameUtil.SendTransmission(0, 2, 1, "hello<br/>there");
			SaveWithF5();

			// With the flag off, the note is readable in the file. With it on, the same text must
			// not appear.
			Assert.Equal(!obfuscate, SavedText(name).Contains("a note to find"));

			// Mode goes back to menu, so Play can list and load the save as if starting fresh.
			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			Play(name);
			Assert.Equal(obfuscate, GameState.playerDataObfuscated);
			Assert.Equal(name, GameState.cosmosName);
			Assert.Equal(Constant.TILE_REFINERY, GameState.systems[0].entities[0].GetAirRaw(5, 6));
			Assert.Equal(4, GameState.systems[2].flag);
			Assert.Equal(1234, GameState.chits);
			Assert.Equal(7, GameState.bodyPosX);
			Assert.Equal("a note to find", GameState.captainsLog[0]);
			// Room was saved as 9 but is expected back as 1, with the bar menu current.
			Assert.Equal(1, GameState.room);
			Assert.Same(Constant.BAR_MENU, GameState.currentMenu);
			// The check uses at least 3 rather than exactly 3, so it passes if the inventory
			// already held some of that item.
			Assert.True(InventoryUtil.GetAmount(GameState.inventory, Constant.ITEM_IRD_BAR) >= 3);
			var last = GameState.GetLastTransmission();
			Assert.Equal("hello<br/>there", last.text);
			// The text with its <br/> still counts as a single line.
			Assert.Equal(1, last.lineCount);
		}

		[Fact]
		public void DeleteRemovesTheSaveAndCancelKeepsIt() {
			string name = Generate();
			Press(i => i.pKey = true);
			GameState.highlightedCosmos = 0;
			// T asks for deletion and C cancels it, leaving the only save in place. T followed by
			// S then confirms the deletion.
			Press(i => i.tKey = true);
			Press(i => i.cKey = true);
			Assert.Single(ReadUtil.GetCosmoses());
			Press(i => i.tKey = true);
			Press(i => i.sKey = true);
			Assert.Empty(ReadUtil.GetCosmoses());
			Assert.Empty(GameState.cosmosInfos);
			// LoadCosmos returns false once the file is gone.
			Assert.False(ReadUtil.LoadCosmos(name));
		}

		[Fact]
		public void LoadWithADestroyedBodyDoesNotCrash() {
			string name = Generate();
			Play(name);
			var system = GameState.systems[5];
			// Body 0 becomes a new entity carrying a working tile and body 1 is removed, so the
			// save holds a null slot.
			system.entities[0] = new Entity("Rocks", 1, 0, 40, 0);
			system.entities[0].SetAirRaw(3, 3, Constant.TILE_REFINERY);
			system.entities[1] = null;
			SaveWithF5();

			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			Play(name);
			Assert.Null(GameState.systems[5].entities[1]);
			Assert.Contains(GameState.activeTiles, t => t.SystemIndex == 5 && t.EntityIndex == 0);

			// The body with the working tile is destroyed; the next tile run drops its tile.
			GameState.systems[5].entities[0] = null;
			GameState.cosmosTick = 0;
			new GameProcessor(new Input(), new Beeper()).Process();
			Assert.DoesNotContain(GameState.activeTiles, t => t.SystemIndex == 5 && t.EntityIndex == 0);
		}

		[Fact]
		public void GPressedAgainAfterAGenerationGeneratesAgain() {
			Generate();
			// R and G come before the menu's 100 ms timer has swapped the finished task.
			typeof(MenuProcessor).GetField("lastGenerationTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, ProgramUtil.GetMillis());
			Press(i => i.rKey = true);
			string second = GameState.desiredCosmosName;
			Press(i => i.gKey = true);
			WriteUtil.generationThread.Wait();
			// A cosmosName equal to the second name shows that the second G produced a new
			// generation and did not leave the first one in place.
			Assert.Equal(second, GameState.cosmosName);
			Assert.Contains(ReadUtil.GetCosmoses(), f => f.Name.StartsWith(second));
		}

		[Fact]
		public void ASaveMadeInTheDatabaseLoadsOntoItsFirstPage() {
			string name = Generate();
			Play(name);
			GameState.location = 5;
			GameState.room = 0;
			GameState.page = 2;
			SaveWithF5();

			// A fresh start has no page yet.
			GameState.page = Constant.NOTHING;
			ProgramState.mode = Constant.PROGRAM_MODE_MENU;
			Play(name);
			Assert.Equal(0, GameState.room);
			// A small screen buffer is set up so the room drawing can run. The page is only
			// expected back at 0 after that draw.
			ProgramState.screenWidth = 128;
			ProgramState.screenHeight = 64;
			Graphics2D.ClearScreenBuffer();
			new StationRenderer().DrawRooms();
			Assert.Equal(0, GameState.page);
		}

		[Fact]
		public void WAndSMoveTheChoiceAndPPlaysTheChosenSave() {
			Generate();
			Press(i => i.lKey = true);
			Generate();
			Press(i => i.pKey = true);
			Assert.Equal(2, GameState.cosmosInfos.Length);
			GameState.highlightedCosmos = 0;
			// S moves the highlight down from 0 to 1, and W moves it back up.
			Press(i => i.sKey = true);
			Assert.Equal(1, GameState.highlightedCosmos);
			Press(i => i.wKey = true);
			Assert.Equal(0, GameState.highlightedCosmos);
			// Up from the top wraps round to the bottom.
			Press(i => i.wKey = true);
			Assert.Equal(1, GameState.highlightedCosmos);
			Press(i => i.pKey = true);
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
			Assert.Equal(GameState.cosmosInfos[1].PrettyName, GameState.cosmosName);
		}

		[Fact]
		public void F5SavesAndPlayGoesOnAndEscapeSavesAndGoesToTheMenu() {
			ProgramState.obfuscatePlayerData = false;
			string name = Generate();
			Play(name);
			// The whole program's frames, which hold the loading screen until the save is done.
			var processor = new Processor(input, new Beeper());
			GameState.captainsLog[0] = "saved on F5";
			input.f5Key = true;
			// The loop waits first for loading mode to appear and then for it to end, so the save
			// that F5 started has finished before the file is read.
			Tests.CoreTests.RunUntil(processor, () => ProgramState.mode == Constant.PROGRAM_MODE_LOADING);
			Tests.CoreTests.RunUntil(processor, () => ProgramState.mode != Constant.PROGRAM_MODE_LOADING);
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
			Assert.Contains("saved on F5", SavedText(name));

			GameState.captainsLog[0] = "saved on Escape";
			input.escapeKey = true;
			// Escape writes the save before the program returns to the menu.
			Tests.CoreTests.RunUntil(processor, () => ProgramState.mode == Constant.PROGRAM_MODE_MENU);
			Assert.Equal(Constant.PROGRAM_MODE_MENU, ProgramState.mode);
			Assert.Contains("saved on Escape", SavedText(name));
		}

		[Fact]
		public void AutosaveWritesTheSaveOnceItsIntervalHasPassed() {
			ProgramState.obfuscatePlayerData = false;
			string name = Generate();
			Play(name);
			ProgramState.autosaveInterval = 600000;
			var game = new GameProcessor(new Input(), new Beeper());
			FieldInfo lastAutosave = typeof(GameProcessor).GetField("lastAutosaveUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
			GameState.captainsLog[0] = "autosaved";
			// The current task is kept, so the test can tell whether a new save task has replaced
			// it.
			Task idle = WriteUtil.saveThread;
			// With the last update set to now, the 600000 ms interval has not passed, so this
			// frame must leave the task unchanged.
			lastAutosave.SetValue(game, ProgramUtil.GetMillis());
			game.Process();
			Assert.Same(idle, WriteUtil.saveThread);
			// Back-dating by exactly the interval makes the autosave due, so the next frame starts
			// a new save task.
			lastAutosave.SetValue(game, ProgramUtil.GetMillis() - ProgramState.autosaveInterval);
			game.Process();
			Assert.NotSame(idle, WriteUtil.saveThread);
			WriteUtil.saveThread.Wait();
			Assert.Contains("autosaved", SavedText(name));
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
		}
	}
}
