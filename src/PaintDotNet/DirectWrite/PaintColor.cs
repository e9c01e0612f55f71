/*
 * Read-only view of a DirectWrite paint color record, laid out field for field so memory can be
 * reinterpreted as this struct. The static constructor checks once that its size equals
 * DWRITE_PAINT_COLOR. The fields hold the color value, a palette entry index, an alpha multiplier
 * and the color attributes.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintColor
    {
        /// <summary>
        /// The stored index is a ushort widened to int, so it ranges from 0 to 65535, and this
        /// constant is the top of that range.
        /// </summary>
        public const int NoPaletteIndex = ushort.MaxValue;

        private readonly ColorRgba128Float value;
        private readonly ushort paletteEntryIndex;
        private readonly float alphaMultiplier;
        private readonly PaintAttributes colorAttributes;

        static unsafe PaintColor()
        {
            Validate.IsTrue(sizeof(PaintColor) == sizeof(DWRITE_PAINT_COLOR));
        }

        public ColorRgba128Float Value => value;

        public int PaletteEntryIndex => paletteEntryIndex;

        public float AlphaMultiplier => alphaMultiplier;

        public PaintAttributes ColorAttributes => colorAttributes;
    }
}
