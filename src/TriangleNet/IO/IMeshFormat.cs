namespace TriangleNet.IO
{
    using System.Linq;

    /// <summary>
    /// Defines a mesh file format.
    /// </summary>
    public interface IMeshFormat
    {
        /// <summary>
        /// Imports triangle's format from file.
        /// </summary>
        /// <param name="filename">The file to read.</param>
        /// <returns>The surface mesh.</returns>
        Mesh Import(string filename);

        /// <summary>
        /// Writes mesh to file.
        /// </summary>
        /// <param name="mesh">The mesh.</param>
        /// <param name="filename">The filename.</param>
        void Write(Mesh mesh, string filename);
    }
}
