/*
 * Two int-backed values, 0 and 1, naming box-filter transform modes.
 */
using ComputeSharp;

namespace PaintDotNet.Direct2D1.Effects
{
    internal enum BoxFilterTransformMode
        : int
    {
        Filter = 0,
        Reduce = 1,
    }
}
