/*
 * Declares the Direct3D 11 two-dimensional texture interface, linked to its native type, which
 * exposes only its description.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Interop;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct3D11
{
    [NativeInterface(typeof(TerraFX.Interop.DirectX.ID3D11Texture2D))]
    internal interface ID3D11Texture2D
        : ID3D11Resource
    {
        D3D11Texture2DDesc Description { get; }
    }
}
