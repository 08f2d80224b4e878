namespace Game {
    /// <summary>
    /// Struct for storing a character rendered to the console and coloured
    /// </summary>
    public struct ColouredChar {
        /// <summary>
        /// The character to be rendered
        /// </summary>
        public char Character;
        
        /// <summary>
        /// The front (foreground) colour between 0 and 15
        /// </summary>
        public short FrontColour;
        
        /// <summary>
        /// The back (background) colour between 0 and 15
        /// </summary>
        public short BackColour;
    }
}
