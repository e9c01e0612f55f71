/*
 * Updates a resource texture with the given number of dimensions from a byte buffer whose layout
 * dataStrides describes, optionally within the given extents.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

// Wraps ID2D1ResourceTexture
[NativeInterface<ID2D1ResourceTexture>]
public interface IResourceTexture
    : IObjectRef,
      IInternalImpl
{
    void Update(
        int dimensions,
        in ResourceTextureExtents? extents,
        ExtentPtr<byte> data,
        ResourceTextureStrides dataStrides);
}
