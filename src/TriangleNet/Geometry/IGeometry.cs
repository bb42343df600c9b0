namespace TriangleNet.Geometry
{
    using TriangleNet.Data;

    /// <summary>
    /// Segment interface for supporting ISegment with 2 vertices per segment.
    /// </summary>
    public interface ISegment
    {
        /// <summary>
        /// The first vertex ID.
        /// </summary>
        int P0 { get; }

        /// <summary>
        /// The second vertex ID.
        /// </summary>
        int P1 { get; }

        /// <summary>
        /// Segment boundary information.
        /// </summary>
        int Boundary { get; }

        /// <summary>
        /// Gets the segment endpoint.
        /// </summary>
        /// <param name="index">The endpoint index (must be 0 or 1).</param>
        /// <returns>A copy of the endpoint.</returns>
        Vertex GetVertex(int index);

        /// <summary>
        /// Gets the adjoining triangle of this segment.
        /// </summary>
        ITriangle GetTriangle(int index);
    }

    /// <summary>
    /// Triangle interface for supporting ITriangle with 3 vertices and 3 neighbors.
    /// </summary>
    public interface ITriangle
    {
        /// <summary>
        /// Gets the triangle ID.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Gets the first corner vertex ID.
        /// </summary>
        int P0 { get; }

        /// <summary>
        /// Gets the second corner vertex ID.
        /// </summary>
        int P1 { get; }

        /// <summary>
        /// Gets the third corner vertex ID.
        /// </summary>
        int P2 { get; }

        /// <summary>
        /// Gets the triangle corner.
        /// </summary>
        /// <param name="index">The corner index (must be 0, 1 or 2).</param>
        /// <returns>A copy of the corner.</returns>
        Vertex GetVertex(int index);

        /// <summary>
        /// When false, neighbor ids and GetNeighbor carry no neighbor data for this triangle.
        /// </summary>
        bool SupportsNeighbors { get; }

        /// <summary>
        /// Gets the first neighbor ID.
        /// </summary>
        /// <remarks>If triangle is outer the neighbor is -1.</remarks>
        int N0 { get; }

        /// <summary>
        /// Gets the second neighbor ID.
        /// </summary>
        /// <remarks>If triangle is outer the neighbor is -1.</remarks>
        int N1 { get; }

        /// <summary>
        /// Gets the third neighbor ID.
        /// </summary>
        /// <remarks>If triangle is outer the neighbor is -1.</remarks>
        int N2 { get; }

        /// <summary>
        /// Gets the neighborhood of the triangle.
        /// </summary>
        /// <param name="index">The neighbor index (must be 0, 1 or 2).</param>
        /// <returns>The neighboring triangle.</returns>
        ITriangle GetNeighbor(int index);

        /// <summary>
        /// Get the segment behind edges 0, 1 or 2.
        /// </summary>
        /// <param name="index">The edge index (must be 0, 1 or 2).</param>
        /// <returns>The segment.</returns>
        ISegment GetSegment(int index);

        /// <summary>
        /// Gets or sets the area constraint for this triangle.
        /// </summary>
        /// <remarks>
        /// Mainly used for mesh quality maintenance.
        /// </remarks>
        double Area { get; set; }

        /// <summary>
        /// The label of the region this triangle belonges to.
        /// </summary>
        int Region { get; }
    }
}
