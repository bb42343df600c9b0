namespace TriangleNet.IO
{
    using System.Linq;
    using TriangleNet.Geometry;

    /// <summary>
    /// Defines input file reader.
    /// </summary>
    public interface IGeometryFormat
    {
        /// <summary>
        /// Reads a geometry from a file.
        /// </summary>
        /// <returns>The geometry object.</returns>
        InputGeometry Read(string filename);
    }
}
