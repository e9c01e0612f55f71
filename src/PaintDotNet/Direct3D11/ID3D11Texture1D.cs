using System.Buffers;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11Texture1DProxy.cs.
internal interface ID3D11Texture1D
    : IInternalImpl, ID3D11Resource
{
}
