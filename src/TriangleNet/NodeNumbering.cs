namespace TriangleNet
{
    /// <summary>
    /// Specifies node numbering scheme.
    /// </summary>
    public enum NodeNumbering
    {
        /// <summary>
        /// No node numbering.
        /// </summary>
        None,

        /// <summary>
        /// Linear node numbering.
        /// </summary>
        Linear,

        /// <summary>
        /// Cuthill-McKee node numbering.
        /// </summary>
        CuthillMcKee
    }
}
