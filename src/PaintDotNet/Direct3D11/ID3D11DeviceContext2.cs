using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DeviceContext2Proxy.cs.
internal interface ID3D11DeviceContext2
    : ID3D11DeviceContext1, ID3D11DeviceContext, IInternalImpl
{
}
