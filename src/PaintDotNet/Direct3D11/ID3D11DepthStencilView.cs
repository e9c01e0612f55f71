using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DepthStencilViewProxy.cs.
internal interface ID3D11DepthStencilView
    : IInternalImpl, ID3D11DeviceChild
{
}
