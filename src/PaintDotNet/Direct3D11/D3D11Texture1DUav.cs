/*
 * Names the single mip level that a 1D texture unordered-access view exposes.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11Texture1DUav
    {
        public int MipSlice { get; set; }
    }
}
