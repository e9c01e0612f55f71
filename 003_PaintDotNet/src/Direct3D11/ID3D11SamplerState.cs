using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wrapper for a sampler state with no extra members. It forwards and checks disposal before
/// doing so.
/// </summary>
internal interface ID3D11SamplerState
    : IInternalImpl, ID3D11DeviceChild
{
}
