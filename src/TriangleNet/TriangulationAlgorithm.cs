namespace TriangleNet
{
    using System.Linq;

    /// <summary>
    /// Specifies Triangle's available triangulation algorithms.
    /// </summary>
    public enum TriangulationAlgorithm
    {
        /// <summary>
        /// Dwyer's algorithm.
        /// </summary>
        Dwyer,

        /// <summary>
        /// Vertex insertion method.
        /// </summary>
        Incremental,

        /// <summary>
        /// A sweepline method, based on Steven Fortune's original expansion (from the site
        /// data structure).
        /// </summary>
        SweepLine
    }
}
