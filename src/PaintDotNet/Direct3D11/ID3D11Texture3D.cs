using System.Buffers;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

// Members as forwarded by ID3D11Texture3DProxy.cs.
internal interface ID3D11Texture3D
    : IInternalImpl, ID3D11Resource
{
}
