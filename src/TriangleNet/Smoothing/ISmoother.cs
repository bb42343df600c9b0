namespace TriangleNet.Smoothing
{
    /// <summary>
    /// Smooth takes no mesh, so the implementation must already hold the mesh it changes.
    /// </summary>
    public interface ISmoother
    {
        /// <summary>
        /// Smooths an input mesh.
        /// </summary>
        void Smooth();
    }
}
