/*
 * Clockwise, counterclockwise or collinear: the three orientations of a point triple.
 */
namespace FarseerPhysics.Common.Decomposition.CDT
{
    public enum Orientation
    {
#pragma warning disable 1591
        CW,
        CCW,
        Collinear
#pragma warning restore 1591
    }
}
