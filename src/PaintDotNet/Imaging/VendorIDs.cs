using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

/// <summary>
/// Identifies some well-known vendor GUIDs.
/// </summary>
public static class VendorIDs
{
    private static readonly VendorID paintDotNet;

    /// <summary>
    /// Built once here, so every read of PaintDotNet returns the same stored value without
    /// rebuilding the Guid.
    /// </summary>
    static VendorIDs()
    {
        // {11CFA5C9-D999-4140-9DB8-9F810D3C359F}
        Guid guid = new(0x11cfa5c9, 0xd999, 0x4140, 0x9d, 0xb8, 0x9f, 0x81, 0xd, 0x3c, 0x35, 0x9f);
        paintDotNet = guid;
    }

    /// <summary>
    /// Microsoft.
    /// </summary>
    /// <remarks>
    /// This is the vendor ID for the Microsoft "the company".
    /// </remarks>
    public static VendorID Microsoft => GUID.GUID_VendorMicrosoft;

    public static VendorID MicrosoftBuiltIn => GUID.GUID_VendorMicrosoftBuiltIn;

    internal static VendorID PaintDotNet => paintDotNet;
}
