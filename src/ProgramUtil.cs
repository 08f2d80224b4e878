using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Game {
	/// <summary>
	/// Platform, clock, message and angle helpers.
	/// </summary>
	static class ProgramUtil {
		public static readonly bool isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);

		/// <summary>
		/// The user data folder that holds the config file and the saves. The path is taken even
		/// when the folder does not exist yet (otherwise Linux gives an empty path).
		/// </summary>
		public static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Game");

		static readonly Stopwatch clock = Stopwatch.StartNew();

		/// <summary>
		/// Milliseconds since the program started.
		/// </summary>
		public static long GetMillis() {
			return clock.ElapsedMilliseconds;
		}

		/// <summary>
		/// Shows a message for 3 seconds; null clears it.
		/// </summary>
		public static void SetMessage(string message) {
			ProgramState.message = message;
			ProgramState.messageTick = 30;
		}

		/// <summary>
		/// Shows a warning over the message for 3 seconds.
		/// </summary>
		public static void SetWarning(string warning) {
			ProgramState.warning = warning;
			ProgramState.messageTick = 30;
		}

		/// <summary>
		/// Wraps an angle in degrees into 0..359.
		/// </summary>
		public static int WrapValue(int angle) {
			return ((angle % 360) + 360) % 360;
		}

		public static double WrapValue(double angle) {
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}

		/// <summary>
		/// The compass bearing in degrees (0..360) whose sine goes with a and cosine with b.
		/// </summary>
		public static double ATanFull(double a, double b) {
			return WrapValue(Math.Atan2(a, b) / Constant.DEGREES_TO_RADIANS);
		}

		/// <summary>
		/// Text key for one of the eight 45 degree facings.
		/// </summary>
		public static string GetDirectionName(byte direction) {
			return "direction" + direction;
		}

		/// <summary>
		/// Text key for a 3D detail level 0..2.
		/// </summary>
		public static string GetDetail3dName(byte level) {
			return "detail3d" + level;
		}
	}
}
