using PaintDotNet.Drawing;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

internal sealed partial class GdiSystemFonts
{
    // LOGFONT's weight of a bold face.
    private const int FW_BOLD = 700;

    /// <summary>
    /// The face name, size and styles of a GDI logical font. Its height is in pixels at the system
    /// DPI (negative: the em height; positive: the cell height, taken as the em height); the size
    /// is in device-independent pixels, as the GDI+ path gives it.
    /// </summary>
    private static unsafe GdiFontParameters LogFontToGdiFontParameters(LOGFONTW* pLogFont)
    {
        // lfFaceName may fill its LF_FACESIZE chars with no terminating NUL.
        var lfFaceName = MemoryMarshal.CreateReadOnlySpan(
            ref pLogFont->lfFaceName[0],
            (int)(uint)TerraFX.Interop.Windows.Windows.LF_FACESIZE);
        int terminator = lfFaceName.IndexOf('\0');
        if (terminator >= 0)
        {
            lfFaceName = lfFaceName[..terminator];
        }

        var faceName = new string(lfFaceName);
        float size = (float)FontUtil.FontPixelSizeToDipSize(Math.Abs(pLogFont->lfHeight));

        return new GdiFontParameters(
            faceName,
            size,
            pLogFont->lfWeight >= FW_BOLD,
            pLogFont->lfItalic != 0,
            pLogFont->lfUnderline != 0,
            pLogFont->lfStrikeOut != 0);
    }
}
