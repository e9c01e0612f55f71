using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11RasterizerStateProxy.cs.
internal interface ID3D11RasterizerState
    : IInternalImpl, ID3D11DeviceChild
{
}
