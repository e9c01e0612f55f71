/*
 * Converts a GDI+ Font into SizedFontProperties for DirectWrite. Bold maps to weight, italic to
 * style, and underline and strikeout to text decorations; stretch is always Normal. The point size
 * goes through FontPointSizeToDipSize. Screen DPI is read once from the desktop device context
 * when the type initializes. Family names come from a one-entry cache that threads replace as a
 * whole.
 */
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Drawing
{
    internal static partial class FontUtil
    {
        /// <summary>
        /// Pairs a family with its name, read once in the constructor, so readers get both through
        /// a single reference and never a mismatched pair.
        /// </summary>
        private sealed class CachedFontNameBox
        {
            public readonly FontFamily fontFamily;
            public readonly string cachedFontName;

            public CachedFontNameBox(FontFamily fontFamily)
            {
                this.fontFamily = fontFamily;
                this.cachedFontName = this.fontFamily.Name;
            }
        }

        /// <summary>
        /// Queries horizontal and vertical logical pixels per inch from the screen device context.
        /// It throws if no context is returned and releases the context only when one was acquired.
        /// </summary>
        private static Vector2Int32 GetLogPixels()
        {
            HDC hDC = default;

            try
            {
                hDC = TerraFX.Interop.Windows.Windows.GetDC(HWND.NULL);

                if (hDC == HDC.NULL)
                {
                    throw new Win32Exception("GetDC returned NULL");
                }

                int x = TerraFX.Interop.Windows.Windows.GetDeviceCaps(hDC, TerraFX.Interop.Windows.Windows.LOGPIXELSX);
                int y = TerraFX.Interop.Windows.Windows.GetDeviceCaps(hDC, TerraFX.Interop.Windows.Windows.LOGPIXELSY);
                return new Vector2Int32(x, y);
            }
            finally
            {
                if (hDC != HDC.NULL)
                {
                    _ = TerraFX.Interop.Windows.Windows.ReleaseDC(HWND.NULL, hDC);
                }
            }
        }

        /// <summary>
        /// Evaluated once during type initialization, so a failing GetDC makes the whole type fail
        /// to initialize.
        /// </summary>
        private static readonly Vector2Int32 logPixels = GetLogPixels();
        /// <summary>
        /// Scale relative to 96 DPI; for example, 144 logical pixels per inch gives 1.5 on that
        /// axis.
        /// </summary>
        private static readonly Vector2Double uiScale = new Vector2Double(logPixels.X / 96.0, logPixels.Y / 96.0);

        public static SizedFontProperties ConvertToSizedFontProperties(Font gdipFont)
        {
            PaintDotNet.DirectWrite.FontWeight fontWeight = gdipFont.Bold
                ? DirectWrite.FontWeight.Bold
                : DirectWrite.FontWeight.Regular;

            PaintDotNet.DirectWrite.FontStyle fontStyle = gdipFont.Italic
                ? DirectWrite.FontStyle.Italic
                : DirectWrite.FontStyle.Normal;

            PaintDotNet.DirectWrite.TextDecorations decorations =
                (gdipFont.Underline ? PaintDotNet.DirectWrite.TextDecorations.Underline : PaintDotNet.DirectWrite.TextDecorations.None) |
                (gdipFont.Strikeout ? PaintDotNet.DirectWrite.TextDecorations.Strikethrough : PaintDotNet.DirectWrite.TextDecorations.None);

            var fontFamilyName = GetCachedFontName(gdipFont);

            var fontProperties = new PaintDotNet.DirectWrite.FontProperties(
                fontFamilyName,
                fontFamilyName,
                fontWeight,
                DirectWrite.FontStretch.Normal,
                fontStyle,
                decorations);

            // The converted size is narrowed to float when building the result.
            double dpiCorrectedEmPixelSize = FontPointSizeToDipSize(gdipFont.SizeInPoints);

            return new SizedFontProperties(fontProperties, (float)dpiCorrectedEmPixelSize);
        }

        /// <summary>
        /// The most recently seen family and its name; replaced by a new box on each miss, never
        /// changed in place.
        /// </summary>
        private static CachedFontNameBox? lastSeenFontFamily;

        // It is specific and only avoids allocating the value returned by FontFamily.Name
        internal static string GetCachedFontName(Font gdipFont)
        {
            // Volatile read and write publish the box with its fields set. Racing threads may
            // overwrite each other, but each returns a name matching the family it checked.
            var lastSeenValue = Volatile.Read(ref lastSeenFontFamily);

            // The null-conditional handles the first call, when no box exists yet. A second font
            // of an equal family returns the cached string without reading FontFamily.Name again.
            if (lastSeenValue?.fontFamily?.Equals(gdipFont.FontFamily) == true)
            {
                return lastSeenValue.cachedFontName;
            }

            var newLastSeenValue = new CachedFontNameBox(gdipFont.FontFamily);
            Volatile.Write(ref lastSeenFontFamily, newLastSeenValue);
            return newLastSeenValue.cachedFontName;
        }
    }
}
