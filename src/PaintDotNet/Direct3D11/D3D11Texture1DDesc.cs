/*
 * Managed form of a 1D texture description, with fields in the order of D3D11_TEXTURE1D_DESC:
 * width in texels, mip count, array length, pixel format, usage, and bind, CPU-access and misc
 * flags.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Direct3D11.D3D11Constants;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture1DDesc
    {
        public int Width { get; set; }
        public int MipLevels { get; set; }
        public int ArraySize { get; set; }
        public DxgiFormat Format { get; set; }
        public D3D11Usage Usage { get; set; }
        public D3D11BindFlags BindFlags { get; set; }
        public D3D11CpuAccessFlags CpuAccessFlags { get; set; }
        public D3D11ResourceMiscFlags MiscFlags { get; set; }
    }
}
