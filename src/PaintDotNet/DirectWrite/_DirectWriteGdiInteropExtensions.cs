/*
 * Looks up a DirectWrite font by GDI face name. It fills a default GdiLogFont with only the face
 * name and passes it by reference to CreateFontFromLogFont.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Gdi;

namespace PaintDotNet.DirectWrite
{
    public static class DirectWriteGdiInteropExtensions
    {
        public static IFont CreateFontFromGdiFontFaceName(this IDirectWriteGdiInterop dwGdiInterop, string gdiFontFaceName)
        {
            Validate.IsNotNull(dwGdiInterop);

            GdiLogFont gdiLogFont = default;
            gdiLogFont.SetFaceName(gdiFontFaceName, false);

            return dwGdiInterop.CreateFontFromLogFont(ref gdiLogFont);
        }
    }
}
