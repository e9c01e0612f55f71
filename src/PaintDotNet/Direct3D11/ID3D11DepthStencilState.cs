using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DepthStencilStateProxy.cs.
internal interface ID3D11DepthStencilState
    : IInternalImpl, ID3D11DeviceChild
{
}
