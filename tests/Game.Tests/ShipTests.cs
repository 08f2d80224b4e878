/*
 * Runs GameProcessor one frame at a time against a small hand-built cosmos and checks the static
 * GameState and ProgramState before and after each frame. The constructor rebuilds that shared
 * state for every test: one system holding a port and a rock field, with the ship docked at the
 * port. Press writes a key flag into the shared Input, processes one frame and clears the input.
 * EnterShop picks a station room and the menu derived from it. Each test then compares chits,
 * inventory, perspective, room or warnings.
 */
using System;
using Xunit;

namespace Game {
	/// <summary>
	/// The ship's perspectives, the station shops, the captain's log and the story, each driven
	/// one frame at a time through GameProcessor as the program joins them.
	/// </summary>
	public class ShipTests {
		/// <summary>
		/// The same Input is handed to GameProcessor, so flags that Press writes here are what the
		/// next Process call reads.
		/// </summary>
		private readonly Input input = new Input();
		private readonly GameProcessor game;

		/// <summary>
		/// xUnit builds a new instance for every test, so this reset runs before each one and no
		/// test sees another's static state.
		/// </summary>
		public ShipTests() {
			InitialisationUtil.ResetSettings();
			GameState.transitionCinematics = false;
			ProgramState.autosaveInterval = 0;
			ProgramState.mode = Constant.PROGRAM_MODE_GAME;
			GameUtil.ResetPlayer();
			// The last argument sizes the entity slots, and the test fills slots 1 and 2 below;
			// slot 0 keeps whatever the constructor leaves there.
			var system = new System("Test", 5, 0, 0, 3);
			system.entities[1] = new Entity("Port", 7, 0, 20, 0);
			system.entities[2] = new Entity("Rocks", 1, 0, 40, 90);
			GameState.systems = new System[] { system };
			GameState.systemCount = 1;
			GameState.inSystem = 0;
			GameState.inEntity = 1;
			// Location 2 with perspective 5 is the pair the docking test in TileTests expects
			// after docking, so every test starts docked at Port (entity 1).
			GameState.location = 2;
			GameState.perspective = 5;
			game = new GameProcessor(input, new Beeper());
		}

		/// <summary>
		/// Runs one frame with the given key down, as Processor does between two Resets.
		/// </summary>
		private void Press(Action<Input> key) {
			// Cleared before every frame so that consecutive Press calls, such as the repeated
			// keys in the bank and page tests, each act on a fresh frame.
			ProgramState.keyLock = false;
			key(input);
			game.Process();
			// Clearing the input after the frame keeps the key from staying down into the next
			// Press.
			input.Reset();
		}

		/// <summary>
		/// A zero menuChoice puts the cursor on the first row. The menu comes from the room number,
		/// so EnterShop(3) opens the list the test reads as PARTS_MENU.
		/// </summary>
		private void EnterShop(byte room) {
			GameState.room = room;
			GameState.menuChoice = 0;
			GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(room);
		}

		[Fact]
		public void BuyingInTheShopMovesChitsAndItems() {
			EnterShop(3);
			var item = Constant.PARTS_MENU[0];
			var chits = GameState.chits;
			var held = InventoryUtil.GetAmount(GameState.inventory, item.ItemId);
			Press(i => i.enterKey = true);
			// The expected cost goes through the same AdjustBuyPrice call rather than the raw
			// BuyPrice, so any price adjustment is matched.
			Assert.Equal(chits - GameUtil.AdjustBuyPrice(item.BuyPrice, 1), GameState.chits);
			Assert.Equal(held + 1, InventoryUtil.GetAmount(GameState.inventory, item.ItemId));
		}

		[Fact]
		public void SellingPaysAndTakesOneItem() {
			EnterShop(6);
			var item = Constant.SCRAP_MENU[0];
			// Giving two first means one can be sold whatever the reset inventory held.
			InventoryUtil.Give(GameState.inventory, item.ItemId, 2);
			var held = InventoryUtil.GetAmount(GameState.inventory, item.ItemId);
			var chits = GameState.chits;
			Press(i => i.backSpaceKey = true);
			Assert.Equal(chits + GameUtil.AdjustSellPrice(item.SellPrice, 1), GameState.chits);
			Assert.Equal(held - 1, InventoryUtil.GetAmount(GameState.inventory, item.ItemId));
		}

		[Fact]
		public void AnItemTheShopOnlyBuysCannotBeBought() {
			EnterShop(6);
			// A BuyPrice of -1 marks a row the scrap shop only buys from the player, and the
			// cursor is put on it.
			GameState.menuChoice = (byte)Array.FindIndex(Constant.SCRAP_MENU, s => s.BuyPrice == -1);
			var chits = GameState.chits;
			Press(i => i.spaceKey = true);
			Assert.Equal(chits, GameState.chits);
			Assert.Equal(ProgramState.text.GetText("notAvailable"), ProgramState.warning);
		}

		[Fact]
		public void TheAddonShopFitsAnAddonOnlyOnce() {
			EnterShop(4);
			// The test reads column 0 as the addon id and column 1 as its price.
			var price = Constant.ADDONS_MENU[0, 1];
			var chits = GameState.chits;
			Press(i => i.enterKey = true);
			Assert.True(AttributeUtil.Contains(GameState.addons, (byte)Constant.ADDONS_MENU[0, 0]));
			Assert.Equal(chits - price, GameState.chits);
			// A second Enter on the same row must charge nothing and warn alreadyPurchased.
			Press(i => i.enterKey = true);
			Assert.Equal(chits - price, GameState.chits);
			Assert.Equal(ProgramState.text.GetText("alreadyPurchased"), ProgramState.warning);
		}

		[Fact]
		public void ABarJobPaysAndTakesTheItemsOnlyWhenTheyAreHeld() {
			EnterShop(1);
			GameState.conversation = null;
			GameState.jobIndex = -1;
			// With no conversation and no job, O starts one, and jobIndex then indexes
			// WORK_OPTIONS.
			Press(i => i.oKey = true);
			Assert.NotNull(GameState.conversation);
			var job = GameState.jobIndex;
			// The test uses column 0 as the wanted item, column 1 as the amount handed in and
			// column 3 as the pay.
			var item = (byte)Constant.WORK_OPTIONS[job, 0];
			var held = InventoryUtil.GetAmount(GameState.inventory, item);
			var chits = GameState.chits;
			Press(i => i.hKey = true);
			Assert.Equal(chits, GameState.chits);
			Assert.Equal(ProgramState.text.GetText("cannotHandIn"), ProgramState.warning);
			// Exactly the wanted amount is given, so after the hand-in the item count returning to
			// held shows that amount and no more was taken.
			InventoryUtil.Give(GameState.inventory, item, Constant.WORK_OPTIONS[job, 1]);
			Press(i => i.hKey = true);
			Assert.Equal(chits + Constant.WORK_OPTIONS[job, 3], GameState.chits);
			Assert.Equal(held, InventoryUtil.GetAmount(GameState.inventory, item));
			Assert.Null(GameState.conversation);
		}

		[Fact]
		public void TheBankMovesChitsBothWaysButNoMoreThanThereIs() {
			EnterShop(10);
			GameState.bankTransactionSize = 100;
			GameState.chits = 150;
			GameState.bankChits = 0;
			Press(i => i.dKey = true);
			// Trace: 150 on hand and a size of 100 deposit as 50 and 100. A second D would need
			// 100 more than the 50 left, so nothing moves. Transfers are the whole size or
			// nothing.
			Assert.Equal((50, 100), (GameState.chits, GameState.bankChits));
			Press(i => i.dKey = true);
			Assert.Equal((50, 100), (GameState.chits, GameState.bankChits));
			Press(i => i.wKey = true);
			Assert.Equal((150, 0), (GameState.chits, GameState.bankChits));
			Press(i => i.wKey = true);
			Assert.Equal((150, 0), (GameState.chits, GameState.bankChits));
		}

		[Fact]
		public void DatabasePagesTurnWithinTheirCount() {
			EnterShop(0);
			GameState.page = 0;
			// Pages are the first dimension of the database, so the last index is the row count
			// minus one.
			var last = ProgramState.text.database.GetLength(0) - 1;
			Press(i => i.leftKey = true);
			Assert.Equal(0, GameState.page);
			// This presses right last + 1 times, one more than reaching the last page needs, to
			// show the page stops there.
			for (var p = 0; p <= last; p++) {
				Press(i => i.rightKey = true);
			}
			Assert.Equal(last, GameState.page);
			Press(i => i.leftKey = true);
			Assert.Equal(last - 1, GameState.page);
		}

		[Fact]
		public void AFineStopsTheExitUntilAdministrationIsPaid() {
			EnterShop(5);
			GameState.stationTorusAngle = 150;
			GameState.fine = 250;
			var chits = GameState.chits;
			// With a fine of 250 owed, L sends the player to room 12 instead of leaving, and the
			// perspective stays 5.
			Press(i => i.lKey = true);
			Assert.Equal(12, GameState.room);
			Assert.Equal(5, GameState.perspective);
			// Paying with P takes the 250 and clears the fine, and the exit to perspective 0 then
			// goes through.
			Press(i => i.pKey = true);
			Assert.Equal(chits - 250, GameState.chits);
			Assert.Equal(0, GameState.fine);
			Assert.Equal(0, GameState.perspective);
		}

		[Fact]
		public void RepairTakesTheResourcesAndClearsTheDamage() {
			GameState.perspective = 1;
			GameState.damages[0] = 1;
			GameState.damageChoice = 0;
			// The repair row whose tile matches the value 1 in damage slot 0 gives the resources
			// the repair needs. Every one is given so that the repair can succeed.
			var template = Array.Find(Constant.REPAIR_MENU, t => t.tile == 1);
			for (int r = 0; r < template.resources.GetLength(0); r++) {
				InventoryUtil.Give(GameState.inventory, template.resources[r, 0], template.resources[r, 1]);
			}
			var before = InventoryUtil.GetAmount(GameState.inventory, template.resources[0, 0]);
			Press(i => i.pKey = true);
			Assert.Equal(0, GameState.damages[0]);
			Assert.Equal(before - template.resources[0, 1], InventoryUtil.GetAmount(GameState.inventory, template.resources[0, 0]));
		}

		[Fact]
		public void EachRoomKeyReachesItsPerspective() {
			GameState.perspective = 0;
			// Overview to bridge, bridge to ready room, ready room to cargo bay, cargo bay to
			// engineering, engineering back to the overview.
			var steps = new (Action<Input> key, byte perspective)[] {
				(i => i.bKey = true, 4), (i => i.aKey = true, 6), (i => i.cKey = true, 2), (i => i.eKey = true, 1), (i => i.vKey = true, 0)
			};
			// Each step starts from the perspective the previous one reached, so the order of the
			// array matters.
			foreach (var (key, perspective) in steps) {
				Press(key);
				Assert.Equal(perspective, GameState.perspective);
			}
		}

		[Fact]
		public void ActionStationsToggleShieldsAndCannotGrabWithoutTheTractor() {
			var scrap = new Entity("Scrap", 5, 0, 30, 45);
			// Slot 2 of the system is swapped for the scrap entity and made current, so a
			// successful grab would change what that slot holds.
			GameState.systems[0].entities[2] = scrap;
			GameState.inEntity = 2;
			GameState.location = 1;
			GameState.perspective = 4;
			GameState.shields = false;
			// In orbit of the scrap with it in reach, so only the missing tractor stops the grab.
			GameState.systemPosX = scrap.x;
			GameState.systemPosZ = scrap.z;
			GameState.bodyAvailable = true;
			// T turns on action stations; the two L presses then toggle shields on and back off.
			Press(i => i.tKey = true);
			Assert.True(GameState.actionStations);
			Press(i => i.lKey = true);
			Assert.True(GameState.shields);
			Press(i => i.lKey = true);
			Assert.False(GameState.shields);
			Press(i => i.gKey = true);
			// Assert.Same checks that the very same entity is still in place, so nothing was
			// grabbed.
			Assert.Same(scrap, GameState.systems[0].entities[2]);
		}

		[Fact]
		public void EnterInTheCargoBayBeamsTheChosenItemOntoTheBody() {
			GameState.inEntity = 2;
			GameState.perspective = 2;
			GameState.cargoChoice = 0;
			// Column 0 of inventory row 0 is the item id under cargoChoice 0.
			var item = GameState.inventory[0, 0];
			var held = InventoryUtil.GetAmount(GameState.inventory, (byte)item);
			Press(i => i.enterKey = true);
			Assert.Equal(held - 1, InventoryUtil.GetAmount(GameState.inventory, (byte)item));
			// On a rock field the ship is over the body position plus (32, 16).
			Entity rocks = GameState.systems[0].entities[2];
			Assert.Equal(item, rocks.GetAirRaw(32, 16));

			// Item 97 on air 103 of a body with no ratings yet founds a colony.
			InventoryUtil.Give(GameState.inventory, 97, 1);
			while (GameState.inventory[GameState.cargoChoice, 0] != 97) GameState.cargoChoice++;
			// Air 103 is set on the cell the ship is over before the second Enter. The test then
			// expects that cell to read 121 and the colony headline to name the body.
			rocks.SetAirRaw(32, 16, 103);
			Press(i => i.enterKey = true);
			Assert.Equal(121, rocks.GetAirRaw(32, 16));
			Assert.Equal(ProgramState.text.GetText("eventColony") + rocks.name, GameState.headline);
		}

		[Fact]
		public void EngineeringUpgradesStorageAndConvertsFuelOnlyWithMaterials() {
			GameState.perspective = 1;
			InventoryUtil.Give(GameState.inventory, 130, 10);
			// Trace: with 10 of item 130 given, U raises maxPetroop to 6 and leaves none of 130.
			Press(i => i.uKey = true);
			Assert.Equal(6, GameState.maxPetroop);
			Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, 130));
			// Without item 138, F leaves petroop at 5 and warns. With 10 of it given, F reaches 6
			// and uses all 10.
			Press(i => i.fKey = true);
			Assert.Equal(5, GameState.petroop);
			Assert.Equal(ProgramState.text.GetText("fuelConvertWarning"), ProgramState.warning);
			InventoryUtil.Give(GameState.inventory, 138, 10);
			Press(i => i.fKey = true);
			Assert.Equal(6, GameState.petroop);
			Assert.Equal(0, InventoryUtil.GetAmount(GameState.inventory, 138));
		}

		[Fact]
		public void TheReadyRoomCursorStaysOnTheSixteenShelfSlots() {
			GameState.perspective = 6;
			// A new game looks at no slot.
			GameState.lookingAtCollectible = Constant.NOTHING;
			// From no slot, right lands on slot 0; left at 0 stays at 0 rather than wrapping.
			Press(i => i.rightKey = true);
			Assert.Equal(0, GameState.lookingAtCollectible);
			Press(i => i.leftKey = true);
			Assert.Equal(0, GameState.lookingAtCollectible);
			GameState.lookingAtCollectible = Constant.NOTHING;
			// From no slot, left lands on slot 15; right at 15 stays there; left then steps down
			// to 14.
			Press(i => i.leftKey = true);
			Assert.Equal(15, GameState.lookingAtCollectible);
			Press(i => i.rightKey = true);
			Assert.Equal(15, GameState.lookingAtCollectible);
			Press(i => i.leftKey = true);
			Assert.Equal(14, GameState.lookingAtCollectible);
		}

		[Fact]
		public void RTogglesTransmissionsAndCtrlArrowsChangeTheShownOne() {
			GameState.perspective = 0;
			GameState.transmissionsOpen = false;
			GameUtil.SendTransmission(0, "first");
			GameUtil.SendTransmission(0, "last");
			Press(i => i.rKey = true);
			Assert.True(GameState.transmissionsOpen);
			// Ctrl+Up moves to the older transmission and Ctrl+Down back to the newer one, read
			// through viewingTransmission.
			Press(i => i.ctrlUpKey = true);
			Assert.Equal("first", GameState.transmissions[GameState.viewingTransmission].text);
			Press(i => i.ctrlDownKey = true);
			Assert.Equal("last", GameState.transmissions[GameState.viewingTransmission].text);
			Press(i => i.rKey = true);
			Assert.False(GameState.transmissionsOpen);
		}

		[Fact]
		public void F1ShowsTheDebugOverlayAndF3HidesThePanels() {
			ProgramState.showDebug = false;
			ProgramState.showUi = true;
			Press(i => i.f1Key = true);
			Press(i => i.f3Key = true);
			Assert.True(ProgramState.showDebug);
			Assert.False(ProgramState.showUi);
			// Both keys set in one frame toggle both flags back, so F1 and F3 are handled
			// independently within the same frame.
			Press(i => { i.f1Key = true; i.f3Key = true; });
			Assert.False(ProgramState.showDebug);
			Assert.True(ProgramState.showUi);
		}

		[Fact]
		public void SelfDestructReachesTheCutscene() {
			GameState.perspective = 4;
			Press(i => i.tKey = true);
			// After T, the first D turns the destruction system on. The keys D, E, A, D then start
			// a 30-second countdown.
			Press(i => i.dKey = true);
			Assert.True(GameState.destructionSystemOn);
			Press(i => i.dKey = true);
			Press(i => i.eKey = true);
			Press(i => i.aKey = true);
			Press(i => i.dKey = true);
			Assert.Equal(30, GameState.destructionCountdown);
			// Skips to the last second instead of waiting 30 of them.
			GameState.destructionCountdown = 1;
			// Setting the last tick a full second back makes the next frame count down the final
			// second.
			GameState.lastCountdownTime = ProgramUtil.GetMillis() - 1000;
			Press(i => { });
			Assert.Equal(Constant.PROGRAM_MODE_CUTSCENE, ProgramState.mode);
			Assert.Equal(0, GameState.destructionCountdown);
		}

		[Fact]
		public void TypingInTheLogStoresTheLineAndQDoesNotLeave() {
			Press(i => i.gravKey = true);
			Assert.True(ProgramState.typing);
			// The letter q typed into the log also sets the Q flag.
			ProgramState.typedString = "Docked at port q";
			// Both Q and Escape are pressed while typing; the test expects the mode to stay the
			// game.
			Press(i => i.qKey = true);
			Press(i => i.escapeKey = true);
			Assert.Equal(Constant.PROGRAM_MODE_GAME, ProgramState.mode);
			// The grave key closes typing and stores the typed text as the first log line.
			Press(i => i.gravKey = true);
			Assert.False(ProgramState.typing);
			Assert.Equal("Docked at port q", GameState.captainsLog[0]);
		}

		[Fact]
		public void StoryTwoWithoutFuelIsSentOnce() {
			GameState.storyPoint = 2;
			GameState.inEntity = 2;
			GameState.perspective = 4;
			// Air 105 is set at (3, 3) of the rock field. Two frames run, and a single story2N
			// transmission shows the message is not sent again on the second frame.
			GameState.systems[0].entities[2].SetAirRaw(3, 3, 105);
			Press(i => { });
			Press(i => { });
			Assert.Equal(2, GameState.storyPoint);
			Assert.Single(GameState.transmissions);
			Assert.Equal(ProgramState.text.GetText("story2N"), GameState.transmissions[0].text);
		}

		[Fact]
		public void ANewGameWaitsForItsOwnMineToBeSupplied() {
			GameState.suppliedMineFlag = true;
			// The flag is set before ResetPlayer, so the test checks that a reset does not carry
			// it into the new game's story point 3.
			GameUtil.ResetPlayer();
			GameState.storyPoint = 3;
			GameState.inEntity = 2;
			Press(i => { });
			Assert.Equal(3, GameState.storyPoint);
		}

		[Fact]
		public void EveryShipPartCanBeDamaged() {
			GameState.cosmosClock = 5000;
			// CheckForDamage is called 200 times directly without frames, giving each of parts 1
			// to 4 a chance to appear in damages.
			for (int i = 0; i < 200; i++) {
				GameUtil.CheckForDamage();
			}
			for (byte part = 1; part <= 4; part++) {
				Assert.True(AttributeUtil.Contains(GameState.damages, part));
			}
		}

		[Fact]
		public void AMessageInTheGameStepsOncePerTick() {
			// This test runs the top-level Processor rather than GameProcessor, because the
			// message countdown is stepped there.
			var processor = new Processor(input, new Beeper());
			ProgramUtil.SetMessage("hello");
			// The countdown starts once the clock passes its first 100 ms.
			Assert.True(Tests.CoreTests.RunUntil(processor, () => ProgramState.messageTick < 30));
			// RunUntil stops at the first frame below 30, so the value of exactly 29 shows a
			// single step per tick.
			Assert.Equal(29, ProgramState.messageTick);
		}
	}
}
