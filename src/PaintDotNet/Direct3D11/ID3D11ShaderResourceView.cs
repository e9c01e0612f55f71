using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11ShaderResourceViewProxy.cs.
internal interface ID3D11ShaderResourceView
    : IInternalImpl, ID3D11DeviceChild
{
}
