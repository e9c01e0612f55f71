using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// The byte strides of a resource texture's data, as the array Direct2D takes: none for 1D data,
/// the row stride for 2D, and the row and plane strides for 3D. Unused strides are zero.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public readonly struct ResourceTextureStrides
{
    private readonly uint rowStride;
    private readonly uint planeStride;

    public ResourceTextureStrides(uint rowStride)
        : this(rowStride, 0)
    {
    }

    public ResourceTextureStrides(uint rowStride, uint planeStride)
    {
        this.rowStride = rowStride;
        this.planeStride = planeStride;
    }
}
