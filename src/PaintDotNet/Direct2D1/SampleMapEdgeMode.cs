/*
 * Defines four edge modes; Reflect shares Mirror's value, so Transparent equals 3.
 */
namespace PaintDotNet.Direct2D1
{
    public enum SampleMapEdgeMode
    {
        Clamp,
        Wrap,
        Mirror,
        Reflect = Mirror,
        Transparent,
    }
}
