using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wrapper for an input layout that has no members of its own. It adds only the disposal
/// checks.
/// </summary>
internal interface ID3D11InputLayout
    : IInternalImpl, ID3D11DeviceChild
{
}
