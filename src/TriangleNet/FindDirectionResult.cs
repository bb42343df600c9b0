/*
 * Direction-search outcomes: within, or collinear on the left or right.
 */
namespace TriangleNet
{
    enum FindDirectionResult
    {
        Within,
        Leftcollinear,
        Rightcollinear
    }
}
