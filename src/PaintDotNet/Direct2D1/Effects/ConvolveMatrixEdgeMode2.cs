/*
 * Convolve matrix edge modes: clamp 0, mirror 2, transparent 3; value 1 has no name.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    // D2D1_CONVOLVEMATRIX_EDGE_MODE
    internal enum ConvolveMatrixEdgeMode2
    {
        Clamp = 0,
        Mirror = 2,
        Transparent = 3
    }
}
