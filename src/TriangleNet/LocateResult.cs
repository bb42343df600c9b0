/*
 * Point-location outcomes: inside a triangle, on an edge or vertex, or outside.
 */
namespace TriangleNet
{
    enum LocateResult
    {
        InTriangle,

        OnEdge,

        OnVertex,  

        Outside   
    }
}
