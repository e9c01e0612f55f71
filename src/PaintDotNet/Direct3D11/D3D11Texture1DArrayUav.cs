/*
 * Selects one mip level and a run of 1D array slices for unordered access; FirstArraySlice 2 with
 * ArraySize 3 covers slices 2 to 4.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture1DArrayUav
    {
        public int MipSlice { get; set; }
        public int FirstArraySlice { get; set; }
        public int ArraySize { get; set; }
    }
}
