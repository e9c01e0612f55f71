// Stand-in for the TerraFX.Interop.Windows package, written by hand: the GDI+ flat API names
// (gdiplus.dll; gdiplusflat.h, gdipluseffects.h, gdiplustypes.h, gdipluspixelformats.h) that the
// red-eye removal effect calls, which the generator (gen/gen.py) does not emit. Values from the
// Windows SDK headers.
#pragma warning disable CS1591

using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace TerraFX.Interop.Gdiplus;

/// <summary>GDI+'s <c>Status</c> (gdiplustypes.h).</summary>
public enum GpStatus
{
    Ok = 0,
    GenericError = 1,
    InvalidParameter = 2,
    OutOfMemory = 3,
    ObjectBusy = 4,
    InsufficientBuffer = 5,
    NotImplemented = 6,
    Win32Error = 7,
    WrongState = 8,
    Aborted = 9,
    FileNotFound = 10,
    ValueOverflow = 11,
    AccessDenied = 12,
    UnknownImageFormat = 13,
    FontFamilyNotFound = 14,
    FontStyleNotFound = 15,
    NotTrueTypeFont = 16,
    UnsupportedGdiplusVersion = 17,
    GdiplusNotInitialized = 18,
    PropertyNotFound = 19,
    PropertyNotSupported = 20,
    ProfileNotFound = 21,
}

/// <summary>An opaque GDI+ effect (gdipluseffects.h).</summary>
public partial struct CGpEffect
{
}

/// <summary>An opaque GDI+ bitmap (gdiplusgpstubs.h).</summary>
public partial struct GpBitmap
{
}

/// <summary>The red-eye correction effect's parameters (gdipluseffects.h).</summary>
public unsafe partial struct RedEyeCorrectionParams
{
    public uint numberOfAreas;

    public RECT* areas;
}

public static unsafe partial class Gdiplus
{
    /// <summary>{74D29D05-69A4-4266-9549-3CC52836B632} (gdipluseffects.h).</summary>
    public static readonly Guid RedEyeCorrectionEffectGuid = new(0x74d29d05, 0x69a4, 0x4266, 0x95, 0x49, 0x3c, 0xc5, 0x28, 0x36, 0xb6, 0x32);

    /// <summary>PixelFormat32bppARGB (gdipluspixelformats.h): B, G, R, A bytes, straight alpha.</summary>
    public const int PixelFormat32bppARGB = 10 | (32 << 8) | 0x00040000 | 0x00020000 | 0x00200000;

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipCreateEffect(Guid guid, CGpEffect** effect);

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipDeleteEffect(CGpEffect* effect);

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipSetEffectParameters(CGpEffect* effect, void* @params, uint size);

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, byte* scan0, GpBitmap** bitmap);

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipBitmapApplyEffect(GpBitmap* bitmap, CGpEffect* effect, RECT* roi, BOOL useAuxData, void** auxData, int* auxDataSize);

    [DllImport("gdiplus", ExactSpelling = true)]
    public static extern GpStatus GdipDisposeImage(GpBitmap* image);
}
