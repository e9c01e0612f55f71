using System.Runtime.InteropServices;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Sequential layout so memory can be reinterpreted directly: a glyph index followed by the
    /// four clip-box edges in left, top, right, bottom order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal readonly struct PaintColorGlyph
    {
        private readonly uint glyphIndex;
        private readonly float clipLeft;
        private readonly float clipTop;
        private readonly float clipRight;
        private readonly float clipBottom;

        /// <summary>
        /// The checked cast throws OverflowException when the stored value exceeds int.MaxValue.
        /// </summary>
        public int GlyphIndex => checked((int)glyphIndex);

        public RectFloat ClipBox => RectFloat.FromEdges(clipLeft, clipTop, clipRight, clipBottom);
    }
}
