using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Same forwarding pattern as the Device4 wrapper. Here InnerRef is ID3D11Device5, so even the
/// Device4 members need an explicit cast up to the interface that declares them.
/// </summary>
internal interface ID3D11Device5
    : ID3D11Device4, ID3D11Device1, ID3D11Device, IInternalImpl
{
}
