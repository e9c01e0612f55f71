using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11InputLayoutProxy.cs.
internal interface ID3D11InputLayout
    : IInternalImpl, ID3D11DeviceChild
{
}
