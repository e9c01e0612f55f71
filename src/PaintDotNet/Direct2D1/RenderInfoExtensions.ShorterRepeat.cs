/*
 * Sets an input's description from a filter and a level-of-detail count by building an
 * InputDescription and forwarding it with the input index.
 */
namespace PaintDotNet.Direct2D1;

internal static class RenderInfoExtensions
{
    public static void SetInputDescription(this IRenderInfo renderInfo, int inputIndex, Filter filter, int levelOfDetailCount)
    {
        renderInfo.SetInputDescription(inputIndex, new InputDescription(filter, levelOfDetailCount));
    }
}
