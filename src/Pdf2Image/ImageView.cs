/*
 * Declares a page-click callback type and two enums with fixed numeric values; nothing here runs,
 * so each value matters only to code that reads, casts or compares it.
 */
using System;

using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Declared outside the namespace, so this delegate sits in the global namespace; each handler gets
/// a page number plus two separate coordinate pairs.
/// </summary>
public delegate void PageClickDelegate(Int32 page, Int32 x, Int32 y, Int32 bitmapX, Int32 bitmapY);

namespace Pdf2Image
{
    internal enum SafeLevel
    {
        COMPLETE_FEATURES = 0,
        IGNORE_CIE = 1,
        IGNORE_CIE_AND_CROPBOX = 2,
    }

    /// <summary>
    /// Explicit values are not in source order.
    /// </summary>
    public enum Pdf2ImageFormat
    {
        BMP_8BIT_COLOR = 40,
        BMP_24BITCOLOR = 41,
        JPG = 10,
        TIFF_GRAYSCALE = 30,
        TIFF_12BIT_COLOR = 31,
        TIFF_24BIT_COLOR = 32,
        TIFF_G3_FAX_WOUT_EOLS = 33,
        TIFF_G3_FAX_WITH_EOLS = 54,
        TIFF_G3_2D = 55,
        TIFF_G4 = 56,
        TIFF_LZW = 57,
        TIFF_PACKBITS = 58,
        PNG = 20,
        PNG_GRAYSCALE = 21
    };

}
