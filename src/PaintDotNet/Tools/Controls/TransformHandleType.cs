namespace PaintDotNet.Tools.Controls;

/// <summary>
/// The handles of a transform control. None (the default) is an element with no handle, such as
/// the canvas. Each side has two scale handles: the plain one at the middle of the side and the
/// edge one along the whole side; both move that side.
/// </summary>
internal enum TransformHandleType
{
    None = 0,
    ScaleNW,
    ScaleN,
    ScaleNE,
    ScaleE,
    ScaleSE,
    ScaleS,
    ScaleSW,
    ScaleW,
    ScaleEdgeN,
    ScaleEdgeE,
    ScaleEdgeS,
    ScaleEdgeW
}
