namespace PathCreation {
    /// Specifies the dimensions that a path should be created in
    public enum PathSpace {
        xyz,
        /// <summary>
        /// xy and xz keep the path on one plane; xyz is fully 3D.
        /// </summary>
        xy,
        xz
    }
}
