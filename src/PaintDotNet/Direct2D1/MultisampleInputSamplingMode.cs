/*
 * Input sampling modes with explicit, non-contiguous values of 0 and 21.
 */
namespace PaintDotNet.Direct2D1
{
    internal enum MultisampleInputSamplingMode
    {
        Point = 0,
        Linear = 21,
    }
}
