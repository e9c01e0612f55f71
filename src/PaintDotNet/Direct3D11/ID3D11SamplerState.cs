using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11SamplerStateProxy.cs.
internal interface ID3D11SamplerState
    : IInternalImpl, ID3D11DeviceChild
{
}
