using System.Runtime.InteropServices;

namespace Game {
    /// <summary>
    /// Libc P/Invokes
    /// </summary>
    public static class Libc {
        /// <summary>
        /// Locale category covering the entire locale.
        /// </summary>
        public const int LC_ALL = 6;

        /// <summary>
        /// Sets the locale of the program.
        /// </summary>
        /// <param name="category">Category that the locale applies to.</param>
        /// <param name="locale">Locale formatted as an environment variable.</param>
        /// <returns>Pointer to the locale actually set (owned by libc), or zero if the operation could not be completed</returns>
        [DllImport("libc.so.6", SetLastError = true)]
        public static extern global::System.IntPtr setlocale(int category, string locale);
    }
}
