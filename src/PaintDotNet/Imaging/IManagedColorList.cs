/*
 * Read-only list of ManagedColor values with one color context, whose colors GetColors returns as
 * float RGBA in a destination context.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging
{
    public interface IManagedColorList
        : IReadOnlyList<ManagedColor>,
        IInternalImpl
    {
        public IColorContext ColorContext { get; }

        public IReadOnlyList<ColorRgba128Float> GetColors(IColorContext dstColorContext);
    }
}
