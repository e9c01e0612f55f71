using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes a resource texture of 1, 2 or 3 dimensions. The leading fields have the layout of
/// Direct2D's D2D1_RESOURCE_TEXTURE_PROPERTIES, whose extents and extendModes point at arrays; the
/// arrays are kept inline after them (extentX..Z, extendModeX..Z), and the creator points the two
/// pointers at a copy's own inline fields just before passing it to Direct2D. Extents and extend
/// modes beyond the dimension count stay zero.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct ResourceTextureProperties
{
    internal uint* extents;
    internal uint dimensions;
    internal BufferPrecision bufferPrecision;
    internal ChannelDepth channelDepth;
    internal TextureFilter filter;
    internal ExtendMode* extendModes;

    internal uint extentX;
    internal uint extentY;
    internal uint extentZ;
    internal ExtendMode extendModeX;
    internal ExtendMode extendModeY;
    internal ExtendMode extendModeZ;

    public ResourceTextureProperties(
        int extentX,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendMode)
        : this(1, extentX, 0, 0, bufferPrecision, channelDepth, filter, extendMode, 0, 0)
    {
    }

    public ResourceTextureProperties(
        int extentX,
        int extentY,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendModeX,
        ExtendMode extendModeY)
        : this(2, extentX, extentY, 0, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, 0)
    {
    }

    public ResourceTextureProperties(
        int extentX,
        int extentY,
        int extentZ,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendModeX,
        ExtendMode extendModeY,
        ExtendMode extendModeZ)
        : this(3, extentX, extentY, extentZ, bufferPrecision, channelDepth, filter, extendModeX, extendModeY, extendModeZ)
    {
    }

    /// <summary>
    /// From the native description, as Direct2D hands it to an effect context implemented here.
    /// </summary>
    internal ResourceTextureProperties(
        int dimensions,
        int extentX,
        int extentY,
        int extentZ,
        D2D1_BUFFER_PRECISION bufferPrecision,
        D2D1_CHANNEL_DEPTH channelDepth,
        D2D1_FILTER filter,
        ExtendMode extendModeX,
        ExtendMode extendModeY,
        ExtendMode extendModeZ)
        : this(dimensions, extentX, extentY, extentZ, (BufferPrecision)bufferPrecision, (ChannelDepth)channelDepth, (TextureFilter)filter, extendModeX, extendModeY, extendModeZ)
    {
    }

    private ResourceTextureProperties(
        int dimensions,
        int extentX,
        int extentY,
        int extentZ,
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth,
        TextureFilter filter,
        ExtendMode extendModeX,
        ExtendMode extendModeY,
        ExtendMode extendModeZ)
    {
        this.extents = null;
        this.dimensions = checked((uint)dimensions);
        this.bufferPrecision = bufferPrecision;
        this.channelDepth = channelDepth;
        this.filter = filter;
        this.extendModes = null;
        this.extentX = checked((uint)extentX);
        this.extentY = checked((uint)extentY);
        this.extentZ = checked((uint)extentZ);
        this.extendModeX = extendModeX;
        this.extendModeY = extendModeY;
        this.extendModeZ = extendModeZ;
    }
}
