using PaintDotNet.DirectWrite;
using System.Drawing;

namespace PaintDotNet.Drawing
{
    internal static class GdipFontExtensions
    {
        /// <summary>
        /// The family, weight, style, decorations and size (in DIPs) of a GDI+ font, as DirectWrite
        /// takes them.
        /// </summary>
        public static SizedFontProperties ConvertToSizedFontProperties(this Font gdipFont)
        {
            return FontUtil.ConvertToSizedFontProperties(gdipFont);
        }
    }
}
