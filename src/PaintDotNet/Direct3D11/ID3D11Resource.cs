using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11ResourceProxy.cs.
internal interface ID3D11Resource
    : IInternalImpl, ID3D11DeviceChild
{
}
