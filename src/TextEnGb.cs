/*
 * Fills, in British English, every table that the base Text class reads, and the constructor is
 * the only code in the class. It builds the keyed dictionary of interface and story strings, two
 * 256-slot name tables indexed by a byte (tile or item ids, and system types), the ten status
 * words, the sixteen colour names, and the two paged databases. The two 256-slot tables first get
 * their named entries and are then padded with a default word. That way a lookup by any byte value
 * returns a string rather than null. The base getters only read what this constructor has stored.
 */
using System.Collections.Generic;

namespace Game {
	/// <summary>
	/// The game's words in British English. Transmissions and conversations break their lines
	/// with "&lt;br/&gt;", at most 53 columns a line. Keys that are joined to other strings keep
	/// their leading or trailing spaces, and labels drawn with a hotkey hold that letter.
	/// </summary>
	class TextEnGb : Text {
		/// <summary>
		/// Every field inherited from Text starts out null, and each base getter dereferences one
		/// of them without a null check. So this constructor has to assign all of them before any
		/// getter is called; a field left unset would make its getter throw a
		/// NullReferenceException.
		/// </summary>
		public TextEnGb() {
			// The collection initializer calls Add once for each pair, so a key written twice
			// throws an ArgumentException while the object is being built; one value does not
			// silently replace the other. Braced words such as {amount}, {resource} and {reward}
			// are plain characters in these strings, and nothing in this class replaces them. The
			// blank transmission title swaps "Incoming " (nine characters) for nine spaces, so
			// both titles have the same length and "transmission" starts in the same column in
			// each.
			texts = new Dictionary<string, string> {
				// Main menu and its windows
				{ "play", "Play" },
				{ "options", "Options" },
				{ "credits", "Credits" },
				{ "quit", "Quit" },
				{ "leave", "Leave" },
				{ "loading", "Loading" },
				{ "saving", "Saving" },
				{ "generating", "Generating" },
				{ "generation", "Generate" },
				{ "chooseCosmos", "Choose a cosmos" },
				{ "generateCosmos", "Generate cosmos" },
				{ "cosmosName", "Cosmos name:" },
				{ "newCosmosName", "Random name" },
				{ "cosmosListPrompt", "Cosmos ready - play it" },
				{ "noCosmos", "No cosmos yet - generate one" },
				{ "generateStart", "Generating a new cosmos..." },
				{ "playing", "Playing" },
				{ "warnSaving", "Please wait, saving..." },
				{ "confirmDelete", "Delete cosmos" },
				{ "confirmDeleteCosmos", "Really delete " },
				{ "confirm", "Sure, delete it" },
				{ "cancel", "Cancel" },
				{ "squishedHelp1", "The window is too small for the full layout." },
				{ "squishedHelp2", "Make it larger to see everything." },
				{ "devModeOn", "Dev mode on" },
				{ "devModeOff", "Dev mode off" },
				{ "itemModeOn", "Item mode on" },
				{ "itemModeOff", "Item mode off" },
				{ "buildUnlimitedOn", "Unlimited building on" },
				{ "buildUnlimitedOff", "Unlimited building off" },
				{ "credits1", "Made with care" },
				{ "credits2", "- thanks for playing" },
				{ "credits3", "Design and programming" },
				{ "credits4", "by the ship's own crew" },
				{ "credits5", "with a lot of help from the cattos" },
				{ "credits6", "Art, text and sounds by the same small team" },
				{ "credits7", "Testing" },
				{ "credits8", "everyone who flew an early ship" },
				{ "credits9", "Special thanks" },
				{ "credits10", "to friends, family and the bar patrons" },
				{ "credits11", "Thank you for playing!" },

				// Options
				{ "language", "Language" },
				{ "en-gb", "English (UK)" },
				{ "en-us", "English (US)" },
				{ "autosave", "Autosave" },
				{ "obfuscateSave", "Obfuscate save files" },
				{ "transitionCinematics", "Transition cinematics" },
				{ "interfaceBeep", "Interface beeps" },
				{ "linuxWindowRefresh", "Refresh terminal on draw" },
				{ "neutralInterfaceColour", "Neutral interface colour" },
				{ "actionInterfaceColour", "Action interface colour" },
				{ "on", "On" },
				{ "off", "Off" },
				{ "sampleText", "Sample text" },
				{ "optionsSelect", "Up/down to choose, left/right to change" },

				// Debug overlay
				{ "direction0", "North" },
				{ "direction1", "North-east" },
				{ "direction2", "East" },
				{ "direction3", "South-east" },
				{ "direction4", "South" },
				{ "direction5", "South-west" },
				{ "direction6", "West" },
				{ "direction7", "North-west" },
				{ "detail3d0", "Low" },
				{ "detail3d1", "Medium" },
				{ "detail3d2", "High" },

				// Intro
				{ "intro0_0", "Cattus Prime, mission control." },
				{ "intro0_1", "Every console is busy tonight." },
				{ "intro0_2", "Our first starship is ready." },
				{ "intro1_0", "Launch!" },
				{ "intro2_0", "The crew takes their seats." },

				// Game panels
				{ "autosaving", "Autosaving" },
				{ "log", "Captain's log" },
				{ "captainsLog", "Captain's log" },
				{ "transmissions", "Transmissions" },
				{ "bridge", "Bridge" },
				{ "readyroom", "Ready room" },
				{ "overview", "Overview" },
				{ "cargoBay", "Cargo bay" },
				{ "engineering", "Engineering" },
				{ "incomingTransmission", "Incoming transmission" },
				{ "incomingTransmissionBlank", "         transmission" },
				{ "noTransmissions", "No transmissions" },
				{ "of", " of " },
				{ "scrollTransmissions", "Ctrl+up/down to scroll" },
				{ "interference", "Interference! Transmissions are garbled" },
				{ "interferenceNeutralised", "Interference neutralised by the compensator" },
				{ "selfDestructed", "Your ship self-destructed" },
				{ "invalid", "Invalid" },

				// Cosmos and system views
				{ "zoomIn", "Zoom in" },
				{ "zoomOut", "Zoom out" },
				{ "flag", "Flag" },
				{ "pan", "Arrows: travel" },
				{ "wormHoleTravel", "Wormhole" },
				{ "select", "Up/down: select" },
				{ "goToEntity", "Go to" },
				{ "science", "Science" },
				{ "tourism", "Tourism" },
				{ "production", "Production" },
				{ "nebula", "Nebula" },
				{ "wormHole", "Wormhole" },
				{ "system", "System" },
				{ "petroopEmpty", "Out of petroop!" },
				{ "lowPetroop", "Petroop low!" },
				{ "wormHoledFail", "No other wormhole found" },
				{ "wormHoled1", "Wormholed to " },
				{ "wormHoled2", " system!" },

				// Body view
				{ "aboveGround", "Air: " },
				{ "onGround", "Ground: " },
				{ "beamUp", "Beam up" },
				{ "interface", "Interface" },
				{ "flip", "Flip side" },
				{ "deconstruct", "Deconstruct" },
				{ "collect", "Collect" },
				{ "toggle", "Toggle" },
				{ "mine", "Mine" },
				{ "mining", "Mining" },
				{ "dock", "Dock" },
				{ "refuel", "Refuel" },
				{ "build", "Build " },
				{ "built", " built" },
				{ "buildMenu", "Build menu" },
				{ "buildMenuInstructions", "Ctrl+up/down: choose" },
				{ "buildInstructions", "Enter: build" },
				{ "buildWarningInsufficient", "Insufficient resources" },
				{ "buildWarningInvalid", "Can't build here" },
				{ "buildWarningNotClear", "The site is not clear" },
				{ "pickedUp", "Picked up " },
				{ "received", "Received " },
				{ "collectedCollectible", "Collected " },
				{ "warnHarvest", "Nothing to harvest here" },
				{ "telepopperMiningDoubled", "Damaged telepopper: mining takes twice as long" },
				{ "meteorLanded", "A meteor has landed here!" },
				{ "fuelPumpSuccess", "Refuelled: +1 petroop" },
				{ "fuelPumpWarning", "Not enough chits for fuel" },
				{ "fuelPumpFull", "Petroop tank already full" },
				{ "terraformer", "Terraformer" },
				{ "soilColour", "Soil colour" },
				{ "noSoil", "No soil here" },
				{ "generateTree", "Grow a tree" },
				{ "generateGrass", "Grow grass" },
				{ "energyFunnel", "Energy funnel" },
				{ "energyFunnelOnline", "Online" },
				{ "energyFunnelOffline", "Offline - this system has no star" },
				{ "energyFunnelFunnel1", "Funnel energy" },
				{ "energyFunnelFunnel2", "from the star" },
				{ "energyFunnelNotCharged", "Not charged" },
				{ "energyFunnelCharged", "Charged" },
				{ "energyFunnelAimedAt", "Aimed at:" },
				{ "energyFunnelAimCosmos", "Arrows: aim at a system" },
				{ "energyFunnelAimSystem", "Up/down: aim at an entity" },
				{ "energyFunnelZoomIn", "Zoom in" },
				{ "energyFunnelZoomOut", "Zoom out" },
				{ "energyFunnelEntityDestroyed", "Destroyed" },
				{ "energyFunnelNoEntity", "No entities" },
				{ "energyFunnelFire", "Fire energy pulse" },
				{ "energyFunnelDisclaimer", "Firing destroys the target for good." },
				{ "energyFunnelLowScience", "Science rating too low to use the funnel" },
				{ "energyFunnelSelf", "Can't fire at yourself!" },

				// Cargo bay, ready room, engineering
				{ "beamDown", "Beam down" },
				{ "noCargo", "Empty" },
				{ "noBeamSite", "No room to beam down here" },
				{ "nothingToBeam", "Nothing to beam down" },
				{ "fullInventory", "Cargo bay full" },
				{ "noCollectible", "Empty" },
				{ "cobweb", "Cobweb" },
				{ "dust", "Dust" },
				{ "shelfSelect", "Arrows: look" },
				{ "addons", "Add-ons" },
				{ "noAddon", "Empty slot" },
				{ "grabberAddon", "Grabber" },
				{ "wormHoleAddon", "Wormhole drive" },
				{ "pinkThrusters", "Pink thrusters" },
				{ "mintThrusters", "Mint thrusters" },
				{ "cyanThrusters", "Cyan thrusters" },
				{ "zoomDriveAddon", "Zoom drive" },
				{ "radiationCompensator", "Radiation compensator" },
				{ "damage", "Damage" },
				{ "noDamage", "No damage" },
				{ "cosmosDriveDamage", "Cosmos drive damaged" },
				{ "systemDriveDamage", "System drive damaged" },
				{ "communicationsDamage", "Communications damaged" },
				{ "telepopperDamage", "Telepopper damaged" },
				{ "damagedCosmosDrive", "Cosmos drive damaged!" },
				{ "damagedSystemDrive", "System drive damaged!" },
				{ "damagedCommunications", "Communications damaged!" },
				{ "damagedTelepopper", "Telepopper damaged!" },
				{ "repair", "Repair" },
				{ "repairCost", "Repair cost:" },
				{ "petroop", "Petroop" },
				{ "upgradePetroop", "Upgrade petroop storage" },
				{ "convertFuel", "Convert fuel" },
				{ "petroopUpgradeSuccess", "Petroop storage upgraded" },
				{ "petroopUpgradeWarning", "Not enough materials to upgrade" },
				{ "fuelConvertSuccess", "Fuel converted into petroop" },
				{ "fuelConvertWarning", "Not enough fuel to convert" },
				{ "crewFull", "Crew quarters are full" },

				// Bridge
				{ "crew", "Crew" },
				{ "chits", "Chits" },
				{ "generalStats", "General stats" },
				{ "actionStations", "Action stations" },
				{ "inSystem", "System" },
				{ "targetEntity", "Target" },
				{ "entity", "Orbiting" },
				{ "overTile", "Over tile" },
				{ "hail", "Hail " },
				{ "jam", "Jam" },
				{ "scan", "Scan " },
				{ "shields", "Shields" },
				{ "beamIn", "Beam in from " },
				{ "beamOut", "Beam out to " },
				{ "grab", "Grab " },
				{ "ram", "Prepare to ram" },
				{ "backAway", "Back away" },
				{ "evasiveManeuvers", "Evasive manoeuvres" },
				{ "fireFutons", "Fire futons at " },
				{ "zap", "Zap " },
				{ "destruct", "Self-destruct" },
				{ "shieldsUp", "Shields up" },
				{ "shieldsDown", "Shields down" },
				{ "destructTitle", "SELF-DESTRUCT" },
				{ "destructDisclaimer", "The ship and its cargo will be lost." },
				{ "destructAbort", "Abort" },
				{ "destructProcedure1", "Type the code D, E, A, D to arm the charges." },
				{ "destructProcedure2", "The countdown then runs for 30 seconds." },
				{ "destructProcedure3", "Press B at any time to abort." },
				{ "nothingToHail", "There's nothing to hail" },
				{ "hailedTransmission", "Hailing... they're answering" },
				{ "noResponse", "No response" },
				{ "nothingToJam", "Nothing to jam" },
				{ "jamInanimate", "It's inanimate" },
				{ "jamLargeObject", "Too big to jam" },
				{ "jamShip", "Their communications are jammed" },
				{ "jamWorm", "The worm doesn't notice" },
				{ "jamWhale", "The whale looks annoyed" },
				{ "nothingToScan", "Nothing to scan" },
				{ "scanRocks", "Just rocks" },
				{ "scanMoon", "A moon" },
				{ "scanPlanet", "A planet" },
				{ "scanGasGiant", "A gas giant" },
				{ "scanMaterial", "Floating scrap material" },
				{ "scanShip", "A starship" },
				{ "scanStation", "A space station" },
				{ "scanWorm", "A space worm" },
				{ "scanWhale", "A space whale" },
				{ "shieldsShip", "Shields up - the ship backs off" },
				{ "comingSoon", "Coming soon" },
				{ "receivedLoot", "Loot received" },
				{ "nothingToRam", "Nothing to ram" },
				{ "ramMaterials", "Scrap smashed" },
				{ "ramLargeObject", "Too big to ram" },
				{ "ramShip", "Ramming the ship!" },
				{ "ramWorm", "Ramming the worm!" },
				{ "ramWhale", "Ramming the whale!" },
				{ "nothingToBackAway", "Nothing to back away from" },
				{ "backAwayMaterials", "Backing away from the scrap" },
				{ "backAwayLargeObject", "Keeping our distance" },
				{ "backAwayShip", "Backing away from the ship" },
				{ "backAwayWorm", "Backing away from the worm" },
				{ "backAwayWhale", "Backing away from the whale" },
				{ "nothingToEvade", "Nothing to evade" },
				{ "evadeStatic", "It isn't moving" },
				{ "evadeLargeObject", "Too big to dodge" },
				{ "evadeObject", "Evasive manoeuvres!" },
				{ "futonsFired", "Futons fired!" },
				{ "noFutonsFired", "Futons still reloading" },

				// Station
				{ "addonsShop", "Add-on shop" },
				{ "partsShop", "Parts shop" },
				{ "scrapShop", "Scrapyard" },
				{ "database", "Database" },
				{ "bank", "Bank" },
				{ "bar0", "The Black Hole Bar" },
				{ "bar1", "Bar Nebula" },
				{ "bar2", "The Comet's Tail Bar" },
				{ "bar3", "The Busy Airlock" },
				{ "bar4", "Bar Zero-G" },
				{ "bar5", "The Lucky Orbit Bar" },
				{ "pirateHideout", "Pirate hideout" },
				{ "administration", "Administration" },
				{ "walk", "Up/down: walk" },
				{ "you", "You" },
				{ "buy", "Buy" },
				{ "sell", "Sell" },
				{ "buyHelp", "Enter: buy" },
				{ "sellHelp", "Backspace: sell" },
				{ "noFunds", "Not enough chits" },
				{ "notAvailable", "Not available to buy" },
				{ "alreadyPurchased", "Already purchased" },
				{ "inBank", "In bank" },
				{ "yourBank", "Your bank" },
				{ "increase", "Increase" },
				{ "decrease", "Decrease" },
				{ "deposit", "Deposit" },
				{ "withdraw", "Withdraw" },
				{ "fine1", "You owe a fine of ¢" },
				{ "fine2", "Pay it to " },
				{ "fine3", " before you leave." },
				{ "pay", "Pay" },
				{ "page", "Page " },
				{ "talk", "Talk" },
				{ "playSpacejack", "Play Spacejack" },
				{ "work", "Ask for work" },
				{ "handIn", "Hand in" },
				{ "randomPatron", "Patron" },
				{ "scienceDelegate", "Science delegate" },
				{ "tourismDelegate", "Tourism delegate" },
				{ "productionDelegate", "Production delegate" },
				{ "gained", "Job done! Gained ¢" },
				{ "cannotHandIn", "You don't have enough to hand in" },
				{ "workScience", "Our laboratory needs {amount} {resource}.<br/>Bring them here and the station pays ¢{reward}.<br/>Science will thank you." },
				{ "workTourism", "Our visitors would love {amount} {resource}.<br/>Bring them here and the station pays ¢{reward}.<br/>The tourists will thank you." },
				{ "workProduction", "Our factories are short of {amount} {resource}.<br/>Bring them here and the station pays ¢{reward}.<br/>The workers will thank you." },
				{ "rockBlaster", "Rock Blaster" },
				{ "mazeBase", "Maze Base" },

				// Spacejack
				{ "spacejack", "Spacejack" },
				{ "deal", "Deal" },
				{ "drawCard", "Draw a card" },
				{ "bet", "Bet" },
				{ "betChits", "Bet ¢" },
				{ "placeBet", "Place bet" },
				{ "fold", "Fold" },
				{ "otherPlayersDrawing", "Other players are drawing..." },
				{ "playAgain", "Play again" },
				{ "youWin", "You win!" },
				{ "leftWin", "The left player wins" },
				{ "topWin", "The top player wins" },
				{ "rightWin", "The right player wins" },
				{ "noWin", "Nobody wins" },
				{ "winnings", "Winnings: ¢" },

				// Maze Base
				{ "newGame", "New game" },
				{ "back", "Back" },
				{ "level", "Level " },
				{ "mazeBaseBlurb0", "Aliens are lost in an old base: five levels to get through." },
				{ "mazeBaseBlurb1", "W/S or up/down walk, A/D or left/right turn." },
				{ "mazeBaseBlurb2", "Space or Z swings the sword. A key opens a door." },
				{ "mazeBaseWinBlurb", "You made it through the base!" },
				{ "mazeBaseAliensSaved", "Aliens saved: " },
				{ "mazeBaseWinCookie0", "Every alien saved!" },
				{ "mazeBaseWinCookie1", "Have a cookie, captain." },
				{ "mazeBaseLoseBlurb0", "Game over" },
				{ "mazeBaseLoseBlurb1", "The maze got the better of you." },
				{ "mazeBaseWinLolBlurb0", "Congratulations!" },
				{ "mazeBaseWinLolBlurb1", "You have won a brand new starship!" },
				{ "mazeBaseWinLolBlurb2", "Collect it from any station." },
				{ "mazeBaseWinLolBlurb3", "..." },
				{ "mazeBaseWinLolBlurb4", "Just kidding." },
				{ "mazeBaseWinLolBlurb5", "Check the date." },
				{ "mazeBaseWinLolBlurb6", "Happy April Fools' Day!" },

				// Headlines
				{ "eventSpace", "Space is big, and mostly quiet. More news soon." },
				{ "eventMeteor", "Meteor strikes " },
				{ "eventSpaceStationAttack", "Attack on space station " },
				{ "eventIn", " in the " },
				{ "eventSystem", " system" },
				{ "eventScience", "Science boom on " },
				{ "eventTourism", "Tourism boom on " },
				{ "eventCollectible", "Rare artefact found at " },
				{ "eventPirate", "Pirate trading reported at " },
				{ "eventHiveDestroy", "Native hive destroyed on " },
				{ "eventColony", "New colony founded on " },
				{ "eventPollution", "Pollution wipes out colony on " },
				{ "eventGamble", "Big win at the Spacejack tables!" },
				{ "eventGrogReveal", "Scientists confirm: the Grog are draining the stars!" },

				// Transmissions
				{ "story0A", "Captain, mission control here, on Cattus Prime.<br/>Your ship is ready and the cosmos is waiting.<br/>First, find a space station and dock there." },
				{ "story0B", "Docked at last! Now for our first mining base.<br/>Gather 4 Juice, 4 Crayons, 3 Ird bars,<br/>1 Stiff fibres and 1 Life forms. The shops and the<br/>jobs at the bar will help." },
				{ "story1", "You have all the materials, captain.<br/>Land on a moon or planet, open the build menu and<br/>build a mine on top of an ore deposit." },
				{ "story2", "The mine stands on ore. Good work!<br/>To run, it needs colonists from dwellings, sent<br/>along paths, and organics from a solar absorber or<br/>a blast chamber, sent along conduits." },
				{ "story2N", "That mine is not standing on ore, so it has nothing<br/>to dig. Deconstruct it and build it over a deposit." },
				{ "story3", "The mine is working! Its ore piles up on the park.<br/>Next, build a refinery near the ore to refine it." },
				{ "story4", "Refinery built. Supply it like the mine, with<br/>colonists and organics, and put ore beside it." },
				{ "story5", "The refinery is working. Refined goods sell well.<br/>Explore the cosmos, captain. The pirates are said<br/>to know things we do not." },
				{ "petroopUsage", "Every jump between systems uses one petroop.<br/>Buy more at fuel pumps, or convert fuel in<br/>engineering. Don't get stranded!" },
				{ "static", "*kssshhh*... ...krrzzt... ...*fzzzt*" },
				{ "pirate1", "Arr! You're hailing the " },
				{ "pirate2", ".<br/>We don't trade with the law, but we trade.<br/>Keep your shields down and we'll get along." },
				{ "pirateClue", "Psst. The Grog are up to something big.<br/>Look it up in the database of a pirate hideout.<br/>You didn't hear it from me." },
				{ "grogEnergySignature", "The pirate records show a strange energy signature.<br/>We traced it to the Grog system.<br/>Go there, captain, and find out what it is." },
				{ "grogWelcome", "...krzzt... ...you are not... ...welcome...<br/>...*fzzzt*... ...the Grog... ...krrzzt..." },
				{ "grogEnergyFunnels", "So that's it: Grog α and Grog ß drain the stars!<br/>Only an energy funnel can stop them. Build one,<br/>charge it from a star and fire it at both worlds." },
				{ "grogADestroyed", "Grog α is gone! One Grog world left, captain." },
				{ "grogBDestroyed", "Grog ß is gone! The stars are safe again.<br/>The whole cosmos thanks you, captain." },
				{ "lintorianWelcome", "Greetings, traveller. Lintor Prime welcomes you.<br/>Trade in peace, and mind our gardens." },
				{ "beeboopWelcome", "Beep bop! Beep beep bop!<br/>(The Beeboops welcome you to their system.)" },
				{ "cattusPrimeDestroyed", "This is a message from the authorities.<br/>You destroyed Cattus Prime, your own home world.<br/>There are no words." },
				{ "lintoriansDestroyed", "This is a message from the authorities.<br/>Lintor Prime has been destroyed.<br/>The Lintorians will not be forgotten." },
				{ "beeboopsDestroyed", "This is a message from the authorities.<br/>The Beeboop home world has been destroyed.<br/>Its last transmission said only: beep." },
				{ "spaceStationDamage", "Station security! Stop damaging this station.<br/>Every tile you remove adds ¢250 to your fine." },
				{ "primeDirective", "You destroyed a native hive! That breaks the prime<br/>directive. You are fined ¢1000 and your science<br/>rating drops." },
				{ "fineNotPaid", "You have no chits to pay your fine.<br/>It stays on record until you can pay it." },

				// Bar patrons
				{ "patronConversation0", "Beep bop? Beep!<br/>(It seems to want you to buy it a drink.)" },
				{ "patronConversation1", "They say the pirates hide their stations where<br/>nobody looks twice." },
				{ "patronConversation2", "A wormhole drive saves a lot of petroop. If you<br/>can find the wormholes, that is." },
				{ "patronConversation3", "I once won ten thousand chits at Spacejack.<br/>Then I lost eleven thousand." },
				{ "patronConversation4", "Never build next to a hive. The natives don't<br/>like it, and neither do the authorities." },
				{ "patronConversation5", "Colonies love a park or a garden next door.<br/>Pollution kills them, though." },
				{ "patronConversation6", "My cousin fired his futons at a space whale.<br/>The whale didn't mind. My cousin did." },
				{ "patronConversation7", "Systems with interference scramble transmissions.<br/>A radiation compensator fixes that." },
				{ "patronConversation8", "Ever seen a jobling? Little things. They eat<br/>paths and plants and never stop walking." },
				{ "patronConversation9", "Refineries make good money, but they pollute.<br/>Keep them away from your colonies." },
				{ "patronConversation10", "The bank pays no interest, but it never gets<br/>blown up with your ship either." },
				{ "patronConversation11", "Some stations pay well for work. Ask the<br/>delegates at the bar." },
				{ "patronConversation12", "Out of petroop in deep space? Happened to me.<br/>Took three weeks to hitch a ride home." },
				{ "patronConversation13", "The Lintorians grow the finest gardens in the<br/>cosmos. Don't step on them." },
				{ "patronConversation14", "Scrap floating in space can hold real treasure,<br/>if you have a grabber." },
				{ "patronConversation15", "I heard a rare artefact turned up on a meteor.<br/>Beam them up before someone else does." },
				{ "patronConversation16", "Rock Blaster high score? Mine. Well, it was." },
				{ "patronConversation17", "Don't take apart station walls. Security fines<br/>you for every single tile." },
				{ "patronConversation18", "Space worms don't answer hails. Believe me,<br/>I've tried." },
				{ "patronConversation19", "The stars look dimmer these days. Or is it just<br/>the drink?" },
				{ "patronConversation20", "A nebula is pretty, but there's no sunlight in<br/>there. Plants won't grow." },
				{ "patronConversation21", "Watch out for meteors. They land where they like." },
				{ "patronConversation22", "I'd tell you a joke about petroop, but you'd<br/>have to pay for it." },
				{ "patronConversation23", "Someone built a ship factory on a moon and<br/>now there are three new ships. Nobody knows whose." },
				{ "patronConversation24", "Quiet tonight. Too quiet. Want to hear a secret?<br/>Nah, me neither." },
			};

			// 256 slots cover every value a byte id can take, so GetTileName, which indexes
			// without a range check, always finds a slot. Entries go in either by the value of a
			// Constant or by a bare number. The index, not the order of these lines, decides where
			// a name lands. If two lines ever write to the same index, the later line wins.
			tileNames = new string[256];
			// Id 0 gets its own word, "Empty", instead of the "Unknown" that the padding loop
			// below would otherwise give it.
			tileNames[0] = "Empty";
			// These sixteen ITEM_ constants, from Lithrogen to Plasnon, each take a one-word name.
			// Their value decides the slot, so if a constant's value changes, the name moves with
			// it.
			tileNames[Constant.ITEM_LITHROGEN] = "Lithrogen";
			tileNames[Constant.ITEM_CALCYGEN] = "Calcygen";
			tileNames[Constant.ITEM_POTANIUM] = "Potanium";
			tileNames[Constant.ITEM_RANIUM] = "Ranium";
			tileNames[Constant.ITEM_CHRONC] = "Chronc";
			tileNames[Constant.ITEM_COBRON] = "Cobron";
			tileNames[Constant.ITEM_IRD] = "Ird";
			tileNames[Constant.ITEM_NIPPER] = "Nipper";
			tileNames[Constant.ITEM_SUBALT] = "Subalt";
			tileNames[Constant.ITEM_GOMIUM] = "Gomium";
			tileNames[Constant.ITEM_NITYGEN] = "Nitygen";
			tileNames[Constant.ITEM_SILITZ] = "Silitz";
			tileNames[Constant.ITEM_SUSNIC] = "Susnic";
			tileNames[Constant.ITEM_LETIN] = "Letin";
			tileNames[Constant.ITEM_OXORINE] = "Oxorine";
			tileNames[Constant.ITEM_PLASNON] = "Plasnon";
			// A bare 17 with no Constant name; whatever is stored at id 17 shows as "Pollution".
			tileNames[17] = "Pollution";
			// Longer names for fifteen of the one-word materials above, in the same order from
			// Lithrogen to Oxorine, one each. Plasnon's longer name, "Plasnon canister", is set
			// further down with the other goods.
			tileNames[Constant.ITEM_LITHROGEN_CANISTER] = "Lithrogen canister";
			tileNames[Constant.ITEM_CONDENSED_CALCYGEN] = "Condensed calcygen";
			tileNames[Constant.ITEM_POTANIUM_LATTICE] = "Potanium lattice";
			tileNames[Constant.ITEM_POWDERED_RANIUM] = "Powdered ranium";
			tileNames[Constant.ITEM_CHRONC_BAR] = "Chronc bar";
			tileNames[Constant.ITEM_REFINED_COBRON] = "Refined cobron";
			tileNames[Constant.ITEM_IRD_BAR] = "Ird bar";
			tileNames[Constant.ITEM_NIPPER_BAR] = "Nipper bar";
			tileNames[Constant.ITEM_SUBALT_BAR] = "Subalt bar";
			tileNames[Constant.ITEM_GOMIUM_BAR] = "Gomium bar";
			tileNames[Constant.ITEM_NITYGEN_CANISTER] = "Nitygen canister";
			tileNames[Constant.ITEM_SILITZ_PELLETS] = "Silitz pellets";
			tileNames[Constant.ITEM_REFINED_SUSNIC] = "Refined susnic";
			tileNames[Constant.ITEM_LETIN_BAR] = "Letin bar";
			tileNames[Constant.ITEM_OXORINE_CANISTER] = "Oxorine canister";
			// Only the item's name. The meteor messages ("meteorLanded", "eventMeteor") are
			// separate dictionary keys, so changing one does not change the others.
			tileNames[Constant.ITEM_METEOR] = "Meteor";
			tileNames[Constant.ITEM_SILIRD] = "Silird";
			tileNames[Constant.ITEM_CALRON] = "Calron";
			// 87 to 92 are the switched-off machines; their status says so.
			tileNames[87] = "Picker";
			tileNames[88] = "Incinerator";
			tileNames[89] = "Mine";
			tileNames[90] = "Extractor";
			tileNames[91] = "Refinery";
			tileNames[92] = "Factory";
			// Wall and Garden are two of the ring buildings that the super-structure database page
			// lists: 16 walls around a verse portal, 8 around a ship factory and 16 gardens around
			// a terraformer.
			tileNames[Constant.TILE_WALL] = "Wall";
			tileNames[Constant.TILE_GARDEN] = "Garden";
			// Ids 96 to 101, 103 and 104 are set by bare number. Any id between or around them
			// that neither a literal nor a constant names is left for the padding loop and reads
			// "Unknown".
			tileNames[96] = "Vegetation";
			// Id 97 carries the same word that the transmissions and database use for what
			// dwellings send out along paths.
			tileNames[97] = "Colonists";
			tileNames[98] = "Bare ground";
			tileNames[99] = "Soil";
			// Grass and Trees match the terraformer actions "Grow grass" and "Grow a tree" in the
			// dictionary, though those actions use their own keys.
			tileNames[100] = "Grass";
			tileNames[101] = "Trees";
			tileNames[103] = "Ruined dwelling";
			tileNames[104] = "Docking port";
			// Six words here are also used by the bare ids 87 to 92: TILE_MINE shares "Mine" with
			// 89, and likewise Extractor with 90, Refinery with 91, Factory with 92, Incinerator
			// with 88 and Picker with 87. A lookup by name cannot tell the two ids apart; only the
			// id can.
			tileNames[Constant.TILE_MINE] = "Mine";
			tileNames[Constant.TILE_EXTRACTOR] = "Extractor";
			tileNames[Constant.TILE_REFINERY] = "Refinery";
			tileNames[Constant.TILE_FACTORY] = "Factory";
			tileNames[Constant.TILE_PARK] = "Park";
			tileNames[Constant.TILE_SUNLIGHT_ABSORBER] = "Solar absorber";
			tileNames[Constant.TILE_EXPLOSION_CHAMBER] = "Blast chamber";
			tileNames[Constant.TILE_INCINERATOR] = "Incinerator";
			tileNames[Constant.TILE_PICKER] = "Picker";
			// Dwelling, together with Solar absorber and Blast chamber above, are the senders that
			// the story transmissions and database pages name as the suppliers of colonists and
			// organics.
			tileNames[Constant.TILE_DWELLING] = "Dwelling";
			tileNames[Constant.TILE_BIOSPHERE] = "Biosphere";
			tileNames[Constant.TILE_HOTEL] = "Hotel";
			tileNames[Constant.TILE_LAB] = "Lab";
			// Fuel crystal is both the refuelling tile mentioned on the travel page and the centre
			// building of the verse portal recipe.
			tileNames[Constant.TILE_CRYSTAL] = "Fuel crystal";
			tileNames[Constant.ITEM_ORGANICS] = "Organics";
			tileNames[Constant.ITEM_LIFE_FORMS] = "Life forms";
			// Juice, along with Crayons, Ird bar, Stiff fibres and Life forms nearby, are the
			// exact words the first docking transmission (story0B) asks the player to gather.
			// Renaming any of them here would leave that text out of step with the names the cargo
			// shows.
			tileNames[Constant.ITEM_JUICE] = "Juice";
			tileNames[Constant.ITEM_FLUFF] = "Fluff";
			tileNames[Constant.ITEM_ENRICHED_RANIUM] = "Enriched ranium";
			tileNames[Constant.ITEM_SUPPORT] = "Support";
			tileNames[Constant.ITEM_CRAYONS] = "Crayons";
			tileNames[Constant.ITEM_PLATING] = "Plating";
			tileNames[Constant.ITEM_CONDUCTOR] = "Conductor";
			tileNames[Constant.ITEM_SUNLIGHT_CUP] = "Sunlight cup";
			tileNames[Constant.ITEM_VALUABLES] = "Valuables";
			// Fuel is an item with an id. Petroop has no id in this table and is named only
			// through dictionary keys; the travel page says 10 fuel convert into one petroop.
			tileNames[Constant.ITEM_FUEL] = "Fuel";
			tileNames[Constant.ITEM_GLASS] = "Glass";
			tileNames[Constant.ITEM_POISON] = "Poison";
			tileNames[Constant.ITEM_SOFT_PLATING] = "Soft plating";
			// The product that the database says the particle accelerator turns out.
			tileNames[Constant.ITEM_PLASNON_CANISTER] = "Plasnon canister";
			tileNames[Constant.ITEM_STIFF_FIBRES] = "Stiff fibres";
			tileNames[Constant.ITEM_HARD_PLATING] = "Hard plating";
			tileNames[Constant.ITEM_GEMSTONE] = "Gemstone";
			// Path and Conduit are the two carriers that the building page pairs with colonists
			// and organics respectively.
			tileNames[Constant.TILE_PATH] = "Path";
			tileNames[Constant.TILE_CONDUIT] = "Conduit";
			// Ids 204 and 205 are set by bare number.
			tileNames[204] = "Jobling";
			tileNames[205] = "Jobant hive";
			// The bare ids 212 to 216 carry the five super-structure names in the same order as
			// the recipe page lists them: verse portal, particle accelerator, ship factory,
			// terraformer, energy funnel.
			tileNames[212] = "Verse portal";
			tileNames[213] = "Particle accelerator";
			tileNames[214] = "Ship factory";
			tileNames[215] = "Terraformer";
			tileNames[216] = "Energy funnel";
			// Id 217 sits next to the funnel at 216 and names its charged state, matching the
			// "Charged" and "Not charged" words of the energyFunnel keys.
			tileNames[217] = "Charged funnel";
			// The names from here to "Pirate flag" are tied to named constants. The constant
			// called ITEM_437 reads "Exhibit 437".
			tileNames[Constant.ITEM_URCHIN] = "Space urchin";
			tileNames[Constant.ITEM_SOCKS] = "Odd socks";
			tileNames[Constant.ITEM_RECORD] = "Old record";
			tileNames[Constant.ITEM_SHIP] = "Ship in a bottle";
			tileNames[Constant.ITEM_RELIC] = "Ancient relic";
			tileNames[Constant.ITEM_437] = "Exhibit 437";
			tileNames[Constant.ITEM_SCROLLS] = "Scrolls";
			tileNames[Constant.ITEM_BEANDOG] = "Beandog";
			tileNames[Constant.ITEM_FOSSIL] = "Fossil";
			tileNames[Constant.ITEM_TRASH] = "Space trash";
			tileNames[Constant.ITEM_BLADE] = "Blade";
			tileNames[Constant.ITEM_ROBUDDY] = "Robuddy";
			tileNames[Constant.ITEM_FOOTPRINT] = "Footprint";
			tileNames[Constant.ITEM_FLAG] = "Pirate flag";
			// Id 254 is named by bare number. Id 255 gets a name only if some constant above holds
			// that value; otherwise it reads "Unknown".
			tileNames[254] = "Mystery box";
			// The ??= assignment writes only into slots that are still null, so every name set
			// above is kept. After this loop, GetTileName never returns null for any byte. For
			// example, an id that no line above names, whether by literal or by constant, answers
			// "Unknown".
			for (int i = 0; i < tileNames.Length; i++) {
				tileNames[i] ??= "Unknown";
			}

			// Indexed by a system's byte type, so every type from 0 to 255 has a slot. Here every
			// index is a literal, so the gaps are exact: types 0 and 8 and types 25 to 255 are not
			// named and are left for the default below.
			centreNames = new string[256];
			// Type 1 is a black hole. The pirate database says hideouts keep to black holes,
			// wormholes and nebulae, which are types 1, 3 and 7 in this table.
			centreNames[1] = "Black hole";
			// Type 2 is what System.Downgrade assigns when charging a funnel consumes a sunlit
			// system's sun, so from then on that system's centre reads "Dead star".
			centreNames[2] = "Dead star";
			centreNames[3] = "Wormhole";
			centreNames[4] = "Dust cloud";
			centreNames[5] = "Brown dwarf";
			centreNames[6] = "Neutron star";
			centreNames[7] = "Nebula";
			// Types 9 and 10 share the same name, so the name alone cannot tell them apart.
			centreNames[9] = "Red dwarf";
			centreNames[10] = "Red dwarf";
			centreNames[11] = "White star";
			centreNames[12] = "Yellow star";
			centreNames[13] = "Red star";
			centreNames[14] = "Blue star";
			centreNames[15] = "Red giant";
			centreNames[16] = "Blue giant";
			centreNames[17] = "Collapsed star";
			// Both bounds are inclusive, so types 18, 19 and 20 all read "Pulsar".
			for (int i = 18; i <= 20; i++) {
				centreNames[i] = "Pulsar";
			}
			// Types 21 to 24 inclusive, four in all, read "Magnetar". The next type, 25, is the
			// first left for the default.
			for (int i = 21; i <= 24; i++) {
				centreNames[i] = "Magnetar";
			}
			// As with the tile names, ??= fills only the slots still null. For example,
			// GetCentreName(8) and GetCentreName(200) both answer "Star", while GetCentreName(12)
			// keeps "Yellow star".
			for (int i = 0; i < centreNames.Length; i++) {
				centreNames[i] ??= "Star";
			}

			// Ten entries, so statuses 0 to 9 each have a word. GetTileStatusName indexes this
			// array directly with no range check. For example, status 1 gives "(off)" and status 9
			// gives "(idle)".
			tileStatusNames = new string[] { "", "(off)", "(on)", "(slow)", "(thriving)", "(no sunlight)", "(struggling)", "(growing)", "(working)", "(idle)" };

			// Sixteen names, one for each palette index from 0 to 15. GetColourName checks the
			// bounds against this length, so GetColourName(9) answers "Blue", while a config value
			// of 16 or -1 comes back as the digits "16" or "-1". Adding or removing a name here
			// shifts that bound as well.
			colourNames = new string[] {
				"Black", "Dark blue", "Dark green", "Dark cyan", "Dark red", "Dark magenta", "Dark yellow", "Light grey",
				"Dark grey", "Blue", "Green", "Cyan", "Red", "Magenta", "Yellow", "White"
			};

			// 15 lines of at most 58 columns a page.
			database = new string[,] {
				{
					"STATION DATABASE",
					"Left/right: turn the page",
					"",
					"Round the ring you will find:",
					"  Shops     parts, scrap and add-ons, bought and sold",
					"  Bar       talk, play Spacejack or ask for work",
					"  Bank      keeps your chits safe if your ship is lost",
					"  Database  this kiosk",
					"",
					"Chits are the money of the cosmos. The delegates at the",
					"bar pay well for jobs, and each job done raises the",
					"station's ratings.",
					"Do not take the station apart: every tile removed adds",
					"a fine of ¢250, and the fine is paid before you leave.",
					""
				},
				{
					"TRAVEL",
					"",
					"Zoom out from a system to see the cosmos map. Every jump",
					"to a neighbouring system uses one petroop. Refuel at a",
					"fuel crystal, or turn 10 fuel into a petroop in",
					"engineering.",
					"With a wormhole drive, H takes you from one wormhole",
					"to the next.",
					"Some systems are full of interference that garbles",
					"transmissions; a radiation compensator clears it.",
					"Space is rough on ships. Repair the cosmos drive, the",
					"system drive, communications and the telepopper in",
					"engineering.",
					"",
					""
				},
				{
					"BUILDING",
					"",
					"Land on a rock field, moon or planet and open the build",
					"menu with U. Every building costs items from the hold.",
					"Dwellings send out colonists along paths. Solar",
					"absorbers and blast chambers send out organics along",
					"conduits. Mines, extractors, refineries and factories",
					"need both to work, and put what they make on a park.",
					"Mines dig ore, extractors scoop the ground, refineries",
					"refine ore and factories make goods from refined ore.",
					"Collect from a park with L.",
					"Gardens, biospheres and hotels draw tourists; labs",
					"raise science. Refineries pollute, and pollution kills",
					"colonies. Never touch a native hive.",
					""
				},
				{
					"SUPER-STRUCTURES",
					"",
					"Build a square with a ring of one building on its",
					"border and another in its centre; the cells in between",
					"may hold anything. Once it is complete, the square is",
					"cleared and the super-structure stands in its centre.",
					"",
					"Verse portal (5x5):   16 walls, fuel crystal in centre",
					"Particle accelerator (5x5):",
					"                      16 conduits, blast chamber in centre",
					"Ship factory (3x3):   8 walls, factory in centre",
					"Terraformer (5x5):    16 gardens, biosphere in centre",
					"Energy funnel (5x5):  16 solar absorbers, lab in centre",
					"",
					""
				},
				{
					"WHAT SUPER-STRUCTURES DO",
					"",
					"Verse portal: opens the way for a creature from beyond",
					"  the verse, a space worm or a space whale.",
					"Particle accelerator: turns out plasnon canisters.",
					"Ship factory: launches three new starships.",
					"Terraformer: sets the soil colour of a planet and grows",
					"  trees and grass.",
					"Energy funnel: drinks the energy of the system's star",
					"  and fires it at any body in the cosmos. It needs a",
					"  science rating of 100 or more, and a body it hits is",
					"  gone for good.",
					"",
					"",
					""
				}
			};

			// A rectangular string[,] array: the first index is the page and the second the line.
			// C# rejects an initializer whose rows differ in length, so each page here, like each
			// of the five station pages above, holds exactly 15 strings, with blank strings as
			// padding. Adding a line to a page means using up one of its blanks, or lengthening
			// every page to match.
			pirateDatabase = new string[,] {
				{
					"PIRATE RECORDS - KEEP OUT",
					"Left/right: turn the page",
					"",
					"The hideout trades what honest stations won't touch,",
					"and it asks no questions.",
					"Every deal made here ends up in the news, so smile.",
					"",
					"Pirate hideouts keep to the dark places: black holes,",
					"wormholes and nebulae, far from the centre.",
					"Hail them twice; the second time they talk.",
					"",
					"",
					"",
					"",
					""
				},
				{
					"ENERGY READINGS (borrowed)",
					"",
					"The stars of the cosmos are growing dimmer.",
					"Our instruments traced the drain to a strong energy",
					"signature in the Grog system.",
					"Two worlds there, Grog α and Grog ß, pull power from",
					"the stars around them.",
					"Nobody who went to look came back with a straight",
					"answer.",
					"",
					"",
					"",
					"",
					"",
					""
				}
			};
		}
	}
}
