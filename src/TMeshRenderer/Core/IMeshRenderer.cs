namespace TMeshRenderer.Core
{
    using TriangleNet.Geometry;
    using TriangleNet.Tools;

    /// <summary>
    /// The interface for a mesh renderer.
    /// </summary>
    public interface IMeshRenderer
    {
        /// <summary>
        /// Flag indicating the vie mode (voronoi or mesh)
        /// </summary>
        bool ShowVoronoi { set; get; }

        /// <summary>
        /// Toggles region display; ShowVoronoi picks between the Voronoi and mesh views.
        /// </summary>
        bool ShowRegions { set; get; }

        /// <summary>
        /// Zooms in or out
        /// </summary>
        void Zoom(float x, float y, int delta);

        /// <summary>
        /// Updates the ViewPort with the new size of the control.
        /// </summary>
        void HandleResize();

        void Initialize();

        /// <summary>
        /// Hands over the data to render.
        /// </summary>
        void SetData(RenderData data);
    }
}
