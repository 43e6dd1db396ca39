namespace PathCreation {
    /// Determines the behaviour of VertexPath gets to the end of the path
    public enum EndOfPathInstruction {
        /// <summary>
        /// Loop wraps to the start, Reverse travels back, Stop holds at the end.
        /// </summary>
        Loop,
        Reverse,
        Stop
    }
}
