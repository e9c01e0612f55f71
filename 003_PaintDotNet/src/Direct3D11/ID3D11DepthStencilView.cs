using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Each member checks that this wrapper is not disposed before it forwards to the wrapped view.
/// </summary>
internal interface ID3D11DepthStencilView
    : IInternalImpl, ID3D11DeviceChild
{
}
