namespace PaintDotNet.Direct3D;

/// <summary>
/// How the input assembler reads vertices; values equal the native D3D_PRIMITIVE_TOPOLOGY.
/// </summary>
public enum D3DPrimitiveTopology
{
    Undefined = 0,
    PointList = 1,
    LineList = 2,
    LineStrip = 3,
    TriangleList = 4,
    TriangleStrip = 5,
    LineListAdjacency = 10,
    LineStripAdjacency = 11,
    TriangleListAdjacency = 12,
    TriangleStripAdjacency = 13,
}
