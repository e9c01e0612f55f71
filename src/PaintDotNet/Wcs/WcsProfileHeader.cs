/*
 * Immutable copy of a native ICC profile header (PROFILEHEADER) that exposes its fields as managed
 * values. Enum-like fields are cast to the project's Wcs enums, and raw numeric fields are
 * returned unchanged.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.Wcs;

internal readonly struct WcsProfileHeader
{
    private readonly PROFILEHEADER data;

    internal WcsProfileHeader(in PROFILEHEADER data)
    {
        this.data = data;
    }

    /// <summary>
    /// checked throws OverflowException for a stored size above int.MaxValue.
    /// </summary>
    public int Size => checked((int)this.data.phSize);

    public uint CmmType => this.data.phCMMType;

    public uint Version => this.data.phVersion;

    /// <summary>
    /// The unchecked casts accept any stored value, including ones that have no named enum member.
    /// </summary>
    public WcsClass Class => unchecked((WcsClass)(int)this.data.phClass);

    public WcsColorSpace DataColorSpace => unchecked((WcsColorSpace)(int)this.data.phDataColorSpace);

    public WcsColorSpace ConnectionSpace => unchecked((WcsColorSpace)(int)this.data.phConnectionSpace);

    /// <summary>
    /// The three raw date-time words are returned as stored, without conversion to a calendar date.
    /// </summary>
    public (uint, uint, uint) DateTime => (
        this.data.phDateTime[0],
        this.data.phDateTime[1],
        this.data.phDateTime[2]
    );

    public uint Platform => this.data.phPlatform;

    public WcsProfileFlags ProfileFlags => unchecked((WcsProfileFlags)(int)this.data.phProfileFlags);

    public uint Manufacturer => this.data.phManufacturer;

    public uint Model => this.data.phModel;

    public WcsProfileAttribute Attribute1 => unchecked((WcsProfileAttribute)(int)this.data.phAttributes[0]);

    public WcsProfileAttribute Attribute2 => unchecked((WcsProfileAttribute)(int)this.data.phAttributes[1]);

    public WcsRenderingIntent RenderingIntent => unchecked((WcsRenderingIntent)(int)this.data.phRenderingIntent);

    /// <summary>
    /// Reinterprets the three fixed-point components of the CIEXYZ illuminant as integers, bit for
    /// bit.
    /// </summary>
    public Point3Int32 Illuminant =>
        Unsafe.BitCast<CIEXYZ, Point3Int32>(
            this.data.phIlluminant);

    public uint Creator => this.data.phCreator;
}
