namespace TriangleNet.Tools
{
    using System.Collections.Generic;
    using TriangleNet.Geometry;

    public interface IVoronoi
    {
        /// <summary>
        /// Gets a list of all voroi cell vertices.
        /// </summary>
        Point[] Points { get; }

        /// <summary>
        /// One region per Voronoi cell, built over Points.
        /// </summary>
        List<VoronoiRegion> Regions { get; }
    }
}
