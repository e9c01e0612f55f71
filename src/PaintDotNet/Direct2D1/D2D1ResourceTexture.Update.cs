using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// The Update that IResourceTexture.Update forwards to.
internal unsafe partial class D2D1ResourceTexture
{
    /// <summary>
    /// Replaces the texels of the region given by extents (the whole texture when null) with data,
    /// laid out by dataStrides (the row stride, then the plane stride; dimensions - 1 of them are
    /// read). Runs under the factory lock; a failed HRESULT throws.
    /// </summary>
    public void Update(
        int dimensions,
        in ResourceTextureExtents? extents,
        ExtentPtr<byte> data,
        ResourceTextureStrides dataStrides)
    {
        using var self = AcquireSelfHandle();

        uint* minimumExtents = stackalloc uint[3];
        uint* maximumExtents = stackalloc uint[3];
        if (extents.HasValue)
        {
            ResourceTextureExtents value = extents.GetValueOrDefault();
            minimumExtents[0] = checked((uint)value.MinExtentX);
            minimumExtents[1] = checked((uint)value.MinExtentY);
            minimumExtents[2] = checked((uint)value.MinExtentZ);
            maximumExtents[0] = checked((uint)value.MaxExtentX);
            maximumExtents[1] = checked((uint)value.MaxExtentY);
            maximumExtents[2] = checked((uint)value.MaxExtentZ);
        }

        using (EnterFactoryLock())
        {
            self.pD2D1ResourceTexture->Update(
                extents.HasValue ? minimumExtents : null,
                extents.HasValue ? maximumExtents : null,
                (uint*)&dataStrides,
                checked((uint)dimensions),
                data.Ptr,
                checked((uint)data.Length)).ThrowOnError();
        }
    }
}
