using System;
using System.IO;
using System.Threading.Tasks;

namespace Game {
	/// <summary>
	/// Writes and deletes saves. A save is one binary file per cosmos, named after the cosmos,
	/// in the "cosmos" folder under the data path. It holds a header (version, date, whether the
	/// player part is obfuscated), the world, and then the player part as a block of bytes.
	/// </summary>
	static partial class WriteUtil {
		const string VERSION = "v0.88";

		/// <summary>
		/// Both tasks start out created but not started, so their status can be read at once.
		/// </summary>
		public static Task saveThread = GetNewSaveThread();
		public static Task generationThread = new Task(CosmosGenerator.Start);

		public static string GetCosmosFolder() {
			return Path.Combine(ProgramUtil.dataPath, "cosmos");
		}

		public static string GetCosmosPath(string prettyName) {
			return Path.Combine(GetCosmosFolder(), prettyName + ".cosmos");
		}

		/// <summary>
		/// A new, unstarted task that saves the cosmos under GameState.cosmosName when started.
		/// </summary>
		public static Task GetNewSaveThread() {
			return new Task(SaveCosmos);
		}

		public static void DeleteCosmos(string prettyName) {
			File.Delete(GetCosmosPath(prettyName));
		}

		/// <summary>
		/// Writes the whole cosmos and the player. With ProgramState.obfuscatePlayerData on, the
		/// player part is stored obfuscated.
		/// </summary>
		public static void SaveCosmos() {
			MemoryStream playerStream = new();
			WritePlayer(new BinaryWriter(playerStream));
			byte[] player = playerStream.ToArray();
			bool obfuscate = ProgramState.obfuscatePlayerData;
			if (obfuscate) {
				Obfuscate(player);
			}

			MemoryStream stream = new();
			BinaryWriter writer = new(stream);
			writer.Write(VERSION);
			writer.Write(DateTime.Now.ToBinary());
			writer.Write(obfuscate);
			WriteWorld(writer);
			writer.Write(player.Length);
			writer.Write(player);
			writer.Flush();

			Directory.CreateDirectory(GetCosmosFolder());
			File.WriteAllBytes(GetCosmosPath(GameState.cosmosName), stream.ToArray());
		}

		/// <summary>
		/// Flips the bytes with a running key. Applying it twice gives back the original.
		/// </summary>
		public static void Obfuscate(byte[] data) {
			for (int i = 0; i < data.Length; i++) {
				data[i] ^= (byte)(0xA5 + i * 7);
			}
		}

		static void WriteWorld(BinaryWriter writer) {
			int systemCount = GameState.systemCount;
			writer.Write(systemCount);
			for (int i = 0; i < systemCount; i++) {
				System system = GameState.systems[i];
				writer.Write(system.name);
				writer.Write(system.type);
				writer.Write(system.x);
				writer.Write(system.z);
				writer.Write(system.n);
				writer.Write(system.s);
				writer.Write(system.e);
				writer.Write(system.w);
				writer.Write(system.flag);
				writer.Write(system.spaceColour);
				writer.Write(system.visited);
				// Destroyed bodies leave null slots; they are kept so that stored indices stay
				// right.
				Entity[] entities = system.entities;
				writer.Write(entities.Length);
				foreach (Entity entity in entities) {
					writer.Write(entity != null);
					if (entity != null) {
						WriteEntity(writer, entity);
					}
				}
			}
			writer.Write(GameState.lintorianSystem);
			writer.Write(GameState.beeboopSystem);
			writer.Write(GameState.grogSystem);
			writer.Write(GameState.cosmosClock);
			writer.Write(GameState.headline ?? "");
			writer.Write(GameState.galaxyAngle);
			writer.Write(GameState.storyPoint);
			writer.Write(GameState.visitedSystems);
			writer.Write(GameState.suppliedMineFlag);
			writer.Write(GameState.suppliedRefineryFlag);
			var transmissions = GameState.transmissions;
			int transmissionCount = transmissions.Count;
			writer.Write(transmissionCount);
			for (int i = 0; i < transmissionCount; i++) {
				Transmission transmission = transmissions[i];
				writer.Write(transmission.frame);
				writer.Write(transmission.systemIndex);
				writer.Write(transmission.entityIndex);
				writer.Write(transmission.bodyX);
				writer.Write(transmission.bodyZ);
				writer.Write(transmission.text);
				writer.Write(transmission.seen);
			}
		}

		static void WriteEntity(BinaryWriter writer, Entity entity) {
			writer.Write(entity.name);
			writer.Write(entity.type);
			writer.Write(entity.subType);
			writer.Write(entity.distance);
			writer.Write(entity.angle);
			writer.Write(entity.x);
			writer.Write(entity.z);
			writer.Write(entity.varB);
			writer.Write(entity.completedJobs);
			writer.Write(entity.ratingScience);
			writer.Write(entity.ratingTourism);
			writer.Write(entity.ratingProduction);
			writer.Write(entity.lastPlayerX);
			writer.Write(entity.lastPlayerZ);
			writer.Write(entity.absentTime);
			writer.Write(entity.hasChargedEnergyFunnel);
			// The map size follows from the type, so only the cells are written.
			if (entity.ground != null) {
				WriteBytes(writer, entity.ground);
				WriteBytes(writer, entity.air);
			}
		}

		static void WriteBytes(BinaryWriter writer, byte[,] layer) {
			byte[] flat = new byte[layer.Length];
			Buffer.BlockCopy(layer, 0, flat, 0, flat.Length);
			writer.Write(flat);
		}

		static void WritePlayer(BinaryWriter writer) {
			writer.Write(GameState.location);
			writer.Write(GameState.perspective);
			writer.Write(GameState.inSystem);
			writer.Write(GameState.inEntity);
			writer.Write(GameState.targetEntity);
			writer.Write(GameState.cosmosPosX);
			writer.Write(GameState.cosmosPosZ);
			writer.Write(GameState.systemPosX);
			writer.Write(GameState.systemPosZ);
			writer.Write(GameState.bodyPosX);
			writer.Write(GameState.bodyPosZ);
			writer.Write(GameState.flipSide);
			writer.Write(GameState.chits);
			writer.Write(GameState.bankChits);
			writer.Write(GameState.fine);
			writer.Write(GameState.petroop);
			writer.Write(GameState.maxPetroop);
			writer.Write(GameState.rockBlasterHighScore);
			writer.Write(GameState.addons);
			writer.Write(GameState.damages);
			writer.Write(GameState.collectibles);
			for (int i = 0; i < 12; i++) {
				writer.Write(GameState.crew[i, 0]);
				writer.Write(GameState.crew[i, 1]);
			}
			short[,] inventory = GameState.inventory;
			for (int i = 0; i < 30; i++) {
				writer.Write(inventory[i, 0]);
				writer.Write(inventory[i, 1]);
			}
			for (int i = 0; i < 16; i++) {
				writer.Write(GameState.captainsLog[i] ?? "");
			}
			writer.Write(GameState.engineColour);
			// An arcade counts as the bar, so the game resumes in the bar with its shop.
			writer.Write(GameUtil.SimplifyRoom(GameState.room));
			writer.Write(GameState.destructionCode);
			writer.Write(GameState.destructionCountdown);
			writer.Write(GameState.destructionSystemOn);
			writer.Write(GameState.actionStations);
			writer.Flush();
		}
	}
}
