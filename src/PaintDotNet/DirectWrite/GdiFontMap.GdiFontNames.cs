using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite;

internal sealed partial class GdiFontMap
{
    // LOGFONT's character set that asks for the families of every character set.
    private const byte DEFAULT_CHARSET = 1;

    [DllImport("gdi32.dll", ExactSpelling = true)]
    private static extern unsafe int EnumFontFamiliesExW(
        HDC hdc,
        LOGFONTW* lpLogfont,
        delegate* unmanaged<LOGFONTW*, TEXTMETRICW*, uint, LPARAM, int> lpProc,
        LPARAM lParam,
        uint dwFlags);

    /// <summary>
    /// The name and type of every font family that GDI lists for the screen, each pair once
    /// (through <see cref="EnumFontFamiliesExCallback"/>); the callback's failure is thrown here.
    /// </summary>
    private static unsafe IEnumerable<(string fontName, GdiFontType fontType)> GetGdiFontNames()
    {
        var context = new EnumFontFamiliesContext();
        var contextHandle = GCHandle.Alloc(context);
        HDC hdc = HDC.NULL;

        try
        {
            hdc = TerraFX.Interop.Windows.Windows.GetDC(HWND.NULL);
            if (hdc == HDC.NULL)
            {
                throw new Win32Exception("GetDC returned NULL");
            }

            // An empty face name and the default character set list every family once per
            // character set; the context's set keeps each name and type once.
            LOGFONTW logFont = default;
            logFont.lfCharSet = DEFAULT_CHARSET;
            _ = EnumFontFamiliesExW(hdc, &logFont, &EnumFontFamiliesExCallback, (LPARAM)GCHandle.ToIntPtr(contextHandle), 0);
        }
        finally
        {
            if (hdc != HDC.NULL)
            {
                _ = TerraFX.Interop.Windows.Windows.ReleaseDC(HWND.NULL, hdc);
            }

            contextHandle.Free();
        }

        context.Error?.Throw();

        return context.FontInfoList
            .Select(a => ((string)a.fontName!, a.fontType))
            .ToArray();
    }
}
