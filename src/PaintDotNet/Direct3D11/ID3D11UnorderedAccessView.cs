using System.Buffers;
using System.Numerics;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11UnorderedAccessViewProxy.cs.
internal interface ID3D11UnorderedAccessView
    : IInternalImpl, ID3D11DeviceChild
{
}
