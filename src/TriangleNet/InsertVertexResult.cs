namespace TriangleNet
{
    /// <summary>
    /// Only Successful means the vertex was actually inserted.
    /// </summary>
    enum InsertVertexResult
    {
        Successful, // The vertex has been successfully inserted.
        Encroaching, // The vertex would have encroached upon a segment
        Violating, // The vertex would have violated an acute triangle.
        Duplicate // The vertex is already present in the mesh.
    }
}
