/*
 * Public sampling modes for sample maps, with the values 0 and 21.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SampleMapSamplingMode
    {
        Point = 0,
        Linear = 21
    }
}
