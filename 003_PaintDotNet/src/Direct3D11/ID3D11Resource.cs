using System;

namespace PaintDotNet.Direct3D11;

/// <summary>
/// Wrapper for a generic resource with no extra members. Only the disposal checks are added.
/// </summary>
internal interface ID3D11Resource
    : IInternalImpl, ID3D11DeviceChild
{
}
