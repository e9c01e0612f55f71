using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11PixelShaderProxy.cs.
internal interface ID3D11PixelShader
    : IInternalImpl, ID3D11DeviceChild
{
}
