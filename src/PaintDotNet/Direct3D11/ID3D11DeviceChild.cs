using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11DeviceChildProxy.cs.
internal interface ID3D11DeviceChild
    : IInternalImpl, IObjectRef
{
}
