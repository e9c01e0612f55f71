using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11RenderTargetViewProxy.cs.
internal interface ID3D11RenderTargetView
    : IInternalImpl, ID3D11DeviceChild
{
}
