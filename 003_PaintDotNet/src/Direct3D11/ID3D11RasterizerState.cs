using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wrapper for a rasterizer state with no extra members. It forwards and checks disposal before
/// doing so.
/// </summary>
internal interface ID3D11RasterizerState
    : IInternalImpl, ID3D11DeviceChild
{
}
