/*
 * Selects a mip level and a range of depth slices; FirstWSlice 4 with WSize 2 covers slices 4 and
 * 5.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture3DUav
    {
        public int MipSlice { get; set; }
        public int FirstWSlice { get; set; }
        public int WSize { get; set; }
    }
}
