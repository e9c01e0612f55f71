/*
 * Mirrors D3D11_SUBRESOURCE_DATA: a raw data pointer plus byte strides between rows and between
 * depth slices. For example, a row of 256 four-byte texels gives RowPitch 1024.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11SubresourceData
    {
        public nint DataPointer { get; set; }
        public int RowPitch { get; set; }
        public int DepthPitch { get; set; }

        public D3D11SubresourceData(nint dataPointer, int rowPitch, int depthPitch)
        {
            this.DataPointer = dataPointer;
            this.RowPitch = rowPitch;
            this.DepthPitch = depthPitch;
        }
    }
}
