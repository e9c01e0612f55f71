using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Every call checks that the wrapper is live before it forwards to the wrapped state.
/// </summary>
internal interface ID3D11DepthStencilState
    : IInternalImpl, ID3D11DeviceChild
{
}
