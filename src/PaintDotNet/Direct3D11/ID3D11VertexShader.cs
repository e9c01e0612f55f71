using System.Buffers;
using System.Numerics;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11VertexShaderProxy.cs.
internal interface ID3D11VertexShader
    : IInternalImpl, ID3D11DeviceChild
{
}
