/*
 * Managed form of D3D11_TEXTURE2D_DESC whose fields keep the native order and sizes, because
 * D3D11Texture2D.Description bit-casts the native struct into it. Reordering or resizing a field
 * would break that cast.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Direct3D11.D3D11Constants;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture2DDesc
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int MipLevels { get; set; }
        public int ArraySize { get; set; }
        public DxgiFormat Format { get; set; }
        public DxgiSampleDescription SampleDesc { get; set; }
        public D3D11Usage Usage { get; set; }
        public D3D11BindFlags BindFlags { get; set; }
        public D3D11CpuAccessFlags CpuAccessFlags { get; set; }
        public D3D11ResourceMiscFlags MiscFlags { get; set; }
    }
}
