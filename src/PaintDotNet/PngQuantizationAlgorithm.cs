namespace PaintDotNet;

/// <summary>
/// How the palette of an indexed PNG is made; the names and values are those of
/// ColorQuantizationAlgorithm.
/// </summary>
internal enum PngQuantizationAlgorithm
{
    MedianCut = 0,
    Octree = 1
}
