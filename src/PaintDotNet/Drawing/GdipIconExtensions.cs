/*
 * Turns imaging bitmaps into GDI+ icons. The two general overloads first try to view their input
 * as a BGRA32 bitmap and otherwise convert its pixels to BGRA32. Every path ends in the BGRA32
 * overload, which locks the pixels for reading, wraps them in an aliased GDI+ bitmap and builds
 * the icon from its icon handle.
 */
using PaintDotNet.Imaging;
using System.Drawing;
namespace PaintDotNet.Drawing;

internal static class GdipIconExtensions
{
    public static Icon ToIcon(this IBitmapSource bitmapSource)
    {
        using var maybeBitmapBgra32Ref = bitmapSource.TryCastOrCreateRefUnsafe<IBitmap<ColorBgra32>>();
        var maybeBitmapBgra32 = maybeBitmapBgra32Ref.Ref;

        if (maybeBitmapBgra32 is not null)
        {
            return ToIcon(maybeBitmapBgra32);
        }

        using var converter = bitmapSource.CreateFormatConverter<ColorBgra32>();
        using var bitmap = converter.ToBitmap<ColorBgra32>();
        return ToIcon(bitmap);
    }

    public static Icon ToIcon(this IBitmap bitmap)
    {
        using var bitmapBgra32Ref = bitmap.TryCastOrCreateRefUnsafe<IBitmap<ColorBgra32>>();
        var bitmapBgra32 = bitmapBgra32Ref.Ref;

        if (bitmapBgra32 is not null)
        {
            return ToIcon(bitmapBgra32);
        }

        // Casting to IBitmapSource picks the converting overload rather than calling this one
        // again.
        return ToIcon((IBitmapSource)bitmap);
    }

    public static Icon ToIcon(this IBitmap<ColorBgra32> bitmap)
    {
        using var lockRef = bitmap.LockFast(BitmapLockOptions.Read);
        using var gdipBitmap = lockRef.Ref.CreateAliasedGdipBitmap();
        using var hIcon = gdipBitmap.GetHiconSafe();
        return IconUtil.FromHandleSafe(hIcon);
    }
}
