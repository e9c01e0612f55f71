using PaintDotNet.ComponentModel;
using System.Buffers;
using System;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11ViewProxy.cs.
internal interface ID3D11View
    : IInternalImpl, IObjectRef
{
}
