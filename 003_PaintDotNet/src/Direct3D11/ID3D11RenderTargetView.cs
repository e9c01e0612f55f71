using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wrapper for a render target view with no extra members. It refuses use once it has been
/// released.
/// </summary>
internal interface ID3D11RenderTargetView
    : IInternalImpl, ID3D11DeviceChild
{
}
