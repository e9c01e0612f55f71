using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using Windows = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Wcs;

/// <summary>
/// Represents the ICC profile header.
/// </summary>
internal readonly struct WcsProfileHeader
{
    /// <summary>
    /// This must stay the only field. SetColorProfileHeader reinterprets the struct as
    /// PROFILEHEADER with Unsafe.BitCast, which needs equal sizes. The properties cast raw fields
    /// to enums without validation, so unknown values pass through unchanged. Illuminant gives the
    /// raw CIEXYZ integers without converting them to floating point. Size throws OverflowException
    /// when phSize exceeds int.MaxValue.
    /// </summary>
    private readonly TerraFX.Interop.Windows.PROFILEHEADER data;

    /// <summary>
    /// Initializes a new instance of the <see cref="WcsProfileHeader"/> struct.
    /// </summary>
    /// <param name="data">The underlying Win32 <c>PROFILEHEADER</c> data.</param>
    internal WcsProfileHeader(in TerraFX.Interop.Windows.PROFILEHEADER data)
    {
        // Copies the native header, so later changes to the source do not show here.
        this.data = data;
    }

    /// <summary>
    /// Gets the byte count of the profile.
    /// </summary>
    public int Size => checked((int)data.phSize);

    /// <summary>
    /// Gets the preferred CMM type.
    /// </summary>
    public uint CmmType => data.phCMMType;

    /// <summary>
    /// Gets the profile version number.
    /// </summary>
    public uint Version => data.phVersion;

    /// <summary>
    /// Gets the profile class.
    /// </summary>
    public WcsClass Class => (WcsClass)data.phClass;

    /// <summary>
    /// Gets the color space of data.
    /// </summary>
    public WcsColorSpace DataColorSpace => (WcsColorSpace)data.phDataColorSpace;

    /// <summary>
    /// Gets the profile connection space (PCS).
    /// </summary>
    public WcsColorSpace ConnectionSpace => (WcsColorSpace)data.phConnectionSpace;

    /// <summary>
    /// Gets the date and time when this profile was first created.
    /// </summary>
    public (uint year, uint month, uint day) DateTime => (data.phDateTime[0], data.phDateTime[1], data.phDateTime[2]);

    /// <summary>
    /// Gets the primary operating system platform for which this profile was created.
    /// </summary>
    public uint Platform => data.phPlatform;

    /// <summary>
    /// Gets the profile flags.
    /// </summary>
    public WcsProfileFlags ProfileFlags => (WcsProfileFlags)data.phProfileFlags;

    /// <summary>
    /// Gets the profile manufacturer.
    /// </summary>
    public uint Manufacturer => data.phManufacturer;

    /// <summary>
    /// Gets the profile model.
    /// </summary>
    public uint Model => data.phModel;

    /// <summary>
    /// Gets the attributes defined for this profile.
    /// </summary>
    public WcsProfileAttribute Attribute1 => (WcsProfileAttribute)data.phAttributes[0];

    /// <summary>
    /// Gets the attributes defined for this profile.
    /// </summary>
    public WcsProfileAttribute Attribute2 => (WcsProfileAttribute)data.phAttributes[1];

    /// <summary>
    /// Gets the rendering intent of the profile.
    /// </summary>
    public WcsRenderingIntent RenderingIntent => (WcsRenderingIntent)data.phRenderingIntent;

    /// <summary>
    /// Gets the profile illuminant.
    /// </summary>
    public Point3Int32 Illuminant => Unsafe.BitCast<CIEXYZ, Point3Int32>(data.phIlluminant);

    /// <summary>
    /// Gets the name of the profile creator.
    /// </summary>
    public uint Creator => data.phCreator;
}
