/*
 * Stroke dash pattern: solid, dash, dot, two mixes, or Custom, numbered zero through five.
 */
namespace PaintDotNet.Direct2D
{
    public enum DashStyle
        : int
    {
        Solid = 0x0000,
        Dash = 0x0001,
        Dot = 0x0002,
        DashDot = 0x0003,
        DashDotDot = 0x0004,
        Custom = 0x0005,
    }
}
