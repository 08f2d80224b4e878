using System.IO;

namespace Game {
	static partial class WriteUtil {
		/// <summary>
		/// Writes the settings that the options screen edits to config.txt in the data folder, one
		/// key=value a line.
		/// </summary>
		public static void SaveConfig() {
			Directory.CreateDirectory(ProgramUtil.dataPath);
			File.WriteAllLines(Path.Combine(ProgramUtil.dataPath, "config.txt"), new[] {
				"language=" + ProgramState.language,
				"autosaveInterval=" + ProgramState.autosaveInterval,
				"obfuscatePlayerData=" + ProgramState.obfuscatePlayerData,
				"transitionCinematics=" + GameState.transitionCinematics,
				"beeperOn=" + ProgramState.beeperOn,
				"refreshLinuxTerminalOnDraw=" + ProgramState.refreshLinuxTerminalOnDraw,
				"neutralInterfaceColour=" + ProgramState.neutralInterfaceColour,
				"actionInterfaceColour=" + ProgramState.actionInterfaceColour,
			});
		}
	}
}
