namespace TriangleNet.Algorithm
{
    /// <summary>
    /// Fills the given mesh's triangles from its vertices instead of returning a new mesh.
    /// </summary>
    public interface ITriangulator
    {
        /// <summary>
        /// Triangulate the vertices in a mesh.
        /// </summary>
        int Triangulate(Mesh mesh);
    }
}
