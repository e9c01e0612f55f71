/*
 * Managed form of a 3D texture description in D3D11_TEXTURE3D_DESC field order: width, height and
 * depth in texels, mip count, format, usage and flag sets. Unlike the 1D and 2D descriptions, it
 * has no array size.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Dxgi;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Direct3D11.D3D11Constants;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture3DDesc
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Depth { get; set; }
        public int MipLevels { get; set; }
        public DxgiFormat Format { get; set; }
        public D3D11Usage Usage { get; set; }
        public D3D11BindFlags BindFlags { get; set; }
        public D3D11CpuAccessFlags CpuAccessFlags { get; set; }
        public D3D11ResourceMiscFlags MiscFlags { get; set; }
    }
}
