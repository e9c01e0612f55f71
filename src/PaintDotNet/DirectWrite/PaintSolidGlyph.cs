/*
 * Sequential-layout view pairing a glyph index with an embedded paint color. The index is
 * checked-cast to int.
 */
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite
{
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintSolidGlyph
    {
        private readonly uint glyphIndex;
        private readonly PaintColor color;

        public int GlyphIndex => checked((int)glyphIndex);

        public PaintColor Color => color;
    }
}
