/*
 * Interfaces for objects that expose a color context, or a color profile along with it.
 */
namespace PaintDotNet.Imaging
{
    internal interface IColorContextSource
    {
        IColorContext ColorContext { get; }
    }

    internal interface IColorProfileSource
        : IColorContextSource
    {
        IColorProfile ColorProfile { get; }
    }
}
