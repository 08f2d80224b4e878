using System;
using System.IO;

namespace Game {
	/// <summary>
	/// Lists and loads the saves that WriteUtil writes.
	/// </summary>
	static partial class ReadUtil {
		/// <summary>
		/// Counts every file matching the pattern, even one that cannot be read.
		/// </summary>
		public static bool GetAnyCosmos() {
			return GetCosmoses().Length > 0;
		}

		/// <summary>
		/// The save files, or none when the folder does not exist yet.
		/// </summary>
		public static FileInfo[] GetCosmoses() {
			DirectoryInfo folder = new(WriteUtil.GetCosmosFolder());
			// DirectoryInfo.GetFiles throws on a missing folder, so this check comes first.
			if (!folder.Exists) {
				return new FileInfo[0];
			}
			return folder.GetFiles("*.cosmos");
		}

		/// <summary>
		/// Reads only the header. A file that cannot be read is still listed, with "?" for its
		/// version and date.
		/// </summary>
		public static CosmosInfo GetCosmosInfo(string fullName, string name) {
			// The "?" defaults are set before reading, so whatever fails keeps them.
			CosmosInfo info = new() { PrettyName = Path.GetFileNameWithoutExtension(name), Version = "?", PrettyDate = "?" };
			try {
				using BinaryReader reader = new(File.OpenRead(fullName));
				info.Version = reader.ReadString();
				// If the date cannot be read, the version already read is kept and the date shows
				// "?".
				info.Date = DateTime.FromBinary(reader.ReadInt64());
				info.PrettyDate = info.Date.ToString("yyyy-MM-dd HH:mm");
			} catch (Exception) {
			}
			return info;
		}

		/// <summary>
		/// Quicksort, newest save first, between the inclusive bounds left and right.
		/// </summary>
		public static CosmosInfo[] SortCosmosInfos(CosmosInfo[] infos, int left, int right) {
			// Sorts in place, with a Hoare partition, and returns the same array. It needs at
			// least one element: with left 0 and right -1 the pivot index is still 0. Equal dates
			// may swap places. Example with dates 1, 3, 2: pivot 3 swaps to give 3, 1, 2, then the
			// range 1..2 swaps to give 3, 2, 1.
			int i = left;
			int j = right;
			DateTime pivot = infos[(left + right) / 2].Date;
			// The inner scans stop at an element equal to the pivot, so they stay inside
			// left..right.
			while (i <= j) {
				while (infos[i].Date > pivot) i++;
				while (infos[j].Date < pivot) j--;
				if (i <= j) {
					(infos[i], infos[j]) = (infos[j], infos[i]);
					i++;
					j--;
				}
			}
			if (left < j) SortCosmosInfos(infos, left, j);
			if (i < right) SortCosmosInfos(infos, i, right);
			return infos;
		}

		/// <summary>
		/// Loads the save into GameState. It runs after GameUtil.ResetPlayer, so it only sets
		/// what the save holds. Returns false when the save cannot be read.
		/// </summary>
		public static bool LoadCosmos(string prettyName) {
			// Any exception returns false, but what ReadWorld already wrote into GameState stays.
			try {
				using BinaryReader reader = new(File.OpenRead(WriteUtil.GetCosmosPath(prettyName)));
				// The version and date were only needed for the list, so they are skipped here.
				reader.ReadString();
				reader.ReadInt64();
				bool obfuscated = reader.ReadBoolean();
				ReadWorld(reader);
				// The block is prefixed with its length. ReadBytes returns fewer bytes at the end
				// of the stream instead of throwing.
				byte[] player = reader.ReadBytes(reader.ReadInt32());
				if (obfuscated) {
					WriteUtil.Obfuscate(player);
				}
				ReadPlayer(new BinaryReader(new MemoryStream(player)));
				// The flag kept is the one read from the file, not the config setting.
				GameState.playerDataObfuscated = obfuscated;
				GameState.cosmosName = prettyName;
				return true;
			} catch (Exception) {
				return false;
			}
		}

		static void ReadWorld(BinaryReader reader) {
			int systemCount = reader.ReadInt32();
			System[] systems = new System[systemCount];
			for (int i = 0; i < systemCount; i++) {
				// The fifth constructor argument is 0, and the neighbour links are set from the
				// file after construction.
				System system = new(reader.ReadString(), reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32(), 0);
				system.n = reader.ReadInt32();
				system.s = reader.ReadInt32();
				system.e = reader.ReadInt32();
				system.w = reader.ReadInt32();
				system.flag = reader.ReadByte();
				system.spaceColour = reader.ReadByte();
				system.visited = reader.ReadBoolean();
				system.entities = new Entity[reader.ReadInt32()];
				for (int j = 0; j < system.entities.Length; j++) {
					// Each entity slot has a presence flag, and an absent slot stays null.
					if (reader.ReadBoolean()) {
						system.entities[j] = ReadEntity(reader);
					}
				}
				systems[i] = system;
			}
			// The systems are published only after every one has been read.
			GameState.systems = systems;
			GameState.systemCount = systemCount;
			GameState.lintorianSystem = reader.ReadInt32();
			GameState.beeboopSystem = reader.ReadInt32();
			GameState.grogSystem = reader.ReadInt32();
			GameState.cosmosClock = reader.ReadInt64();
			GameState.headline = reader.ReadString();
			GameState.galaxyAngle = reader.ReadSingle();
			GameState.storyPoint = reader.ReadByte();
			GameState.visitedSystems = reader.ReadInt32();
			GameState.suppliedMineFlag = reader.ReadBoolean();
			GameState.suppliedRefineryFlag = reader.ReadBoolean();
			int transmissionCount = reader.ReadInt32();
			for (int i = 0; i < transmissionCount; i++) {
				Transmission transmission = new(reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadString());
				transmission.seen = reader.ReadBoolean();
				// Transmissions are appended, and the list is not cleared here.
				GameState.transmissions.Add(transmission);
			}
		}

		static Entity ReadEntity(BinaryReader reader) {
			Entity entity = new(reader.ReadString(), reader.ReadByte(), reader.ReadByte(), reader.ReadInt32(), reader.ReadInt32());
			entity.x = reader.ReadInt32();
			entity.z = reader.ReadInt32();
			entity.varB = reader.ReadByte();
			entity.completedJobs = reader.ReadInt32();
			entity.ratingScience = reader.ReadByte();
			entity.ratingTourism = reader.ReadByte();
			entity.ratingProduction = reader.ReadByte();
			entity.lastPlayerX = reader.ReadInt32();
			entity.lastPlayerZ = reader.ReadInt32();
			entity.absentTime = reader.ReadInt64();
			entity.hasChargedEnergyFunnel = reader.ReadBoolean();
			// The layer sizes come from the arrays that the Entity constructor made, so the file
			// holds no dimensions.
			if (entity.ground != null) {
				ReadBytes(reader, entity.ground);
				ReadBytes(reader, entity.air);
			}
			return entity;
		}

		static void ReadBytes(BinaryReader reader, byte[,] layer) {
			// The bytes fill the layer in row-major order: a 3 by 4 layer takes 12 bytes, [0,0] to
			// [0,3] first. A short read fills only the start of the layer.
			byte[] flat = reader.ReadBytes(layer.Length);
			Buffer.BlockCopy(flat, 0, layer, 0, flat.Length);
		}

		static void ReadPlayer(BinaryReader reader) {
			GameState.location = reader.ReadByte();
			GameState.perspective = reader.ReadByte();
			GameState.inSystem = reader.ReadInt32();
			GameState.inEntity = reader.ReadInt32();
			GameState.targetEntity = reader.ReadInt32();
			GameState.cosmosPosX = reader.ReadInt32();
			GameState.cosmosPosZ = reader.ReadInt32();
			GameState.systemPosX = reader.ReadInt32();
			GameState.systemPosZ = reader.ReadInt32();
			GameState.bodyPosX = reader.ReadInt32();
			GameState.bodyPosZ = reader.ReadInt32();
			GameState.flipSide = reader.ReadBoolean();
			GameState.chits = reader.ReadInt32();
			GameState.bankChits = reader.ReadInt32();
			GameState.fine = reader.ReadInt32();
			GameState.petroop = reader.ReadInt32();
			GameState.maxPetroop = reader.ReadInt32();
			GameState.rockBlasterHighScore = reader.ReadInt32();
			// These three are replaced by new arrays of fixed length. Crew, inventory and the log
			// below are filled in place, so those arrays must already hold 12, 30 and 16 rows.
			GameState.addons = reader.ReadBytes(4);
			GameState.damages = reader.ReadBytes(4);
			GameState.collectibles = reader.ReadBytes(16);
			for (int i = 0; i < 12; i++) {
				// Each crew row is stored as its two bytes together, row by row.
				GameState.crew[i, 0] = reader.ReadByte();
				GameState.crew[i, 1] = reader.ReadByte();
			}
			for (int i = 0; i < 30; i++) {
				GameState.inventory[i, 0] = reader.ReadInt16();
				GameState.inventory[i, 1] = reader.ReadInt16();
			}
			for (int i = 0; i < 16; i++) {
				GameState.captainsLog[i] = reader.ReadString();
			}
			GameState.engineColour = reader.ReadInt16();
			// The room is read before the menu is worked out from it.
			GameState.room = reader.ReadByte();
			// A save made in a shop resumes with that shop's menu.
			GameState.currentMenu = GameUtil.GetCurrentMenuFromRoom(GameState.room);
			// The page is not saved, so a save made in the database resumes on its first page.
			GameState.page = 0;
			GameState.destructionCode = reader.ReadByte();
			GameState.destructionCountdown = reader.ReadByte();
			GameState.destructionSystemOn = reader.ReadBoolean();
			GameState.actionStations = reader.ReadBoolean();
		}
	}
}
