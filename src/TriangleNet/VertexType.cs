namespace TriangleNet
{
    /// <summary>
    /// Defines the type of a vertex in the mesh.
    /// </summary>
    public enum VertexType
    {
        /// <summary>
        /// Input vertex.
        /// </summary>
        InputVertex,

        /// <summary>
        /// Vertex on a boundary.
        /// </summary>
        SegmentVertex,

        /// <summary>
        /// Vertex located in the middle of a triangle.
        /// </summary>
        FreeVertex,

        /// <summary>
        /// DeadVertex marks a vertex removed from the mesh; UndeadVertex marks a duplicate that was
        /// never inserted.
        /// </summary>
        DeadVertex,

        UndeadVertex,
    }
}
