using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using System.Drawing;

namespace PaintDotNet.UI.Media
{
    partial class UIText
    {
        /// <summary>
        /// Creates a layout as the overload without <paramref name="wordWrapping"/> does, then sets
        /// its word wrapping (for example NoWrap, for a single line that is shrunk to fit rather
        /// than broken).
        /// </summary>
        public static TextLayout CreateLayout(
            IDrawingContext dc,
            string text,
            Font gdipFont,
            HotkeyRenderMode hotkeyRenderMode,
            double maxWidth,
            WordWrapping wordWrapping,
            double maxHeight = 65535)
        {
            TextLayout textLayout = CreateLayout(dc, text, gdipFont, null, hotkeyRenderMode, maxWidth, maxHeight);
            textLayout.WordWrapping = wordWrapping;
            return textLayout;
        }
    }
}
