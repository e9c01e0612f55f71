/*
 * Managed form of a Direct3D 11 sampler description: filtering, addressing per texture axis, mip
 * bias and level-of-detail range, anisotropy, comparison function and border color. Fields keep
 * the order of D3D11_SAMPLER_DESC, with its four border floats held as one Vector4.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Numerics;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using static PaintDotNet.Direct3D11.D3D11Constants;

namespace PaintDotNet.Direct3D11
{
    internal struct D3D11SamplerDesc
    {
        public D3D11Filter Filter { get; set; }
        public D3D11TextureAddressMode AddressU { get; set; }
        public D3D11TextureAddressMode AddressV { get; set; }
        public D3D11TextureAddressMode AddressW { get; set; }
        public float MipLodBias { get; set; }
        public int MaxAnisotropy { get; set; }
        public D3D11ComparisonFunc ComparisonFunc { get; set; }
        public Vector4 BorderColor { get; set; }
        public float MinLod { get; set; }
        public float MaxLod { get; set; }
    }
}
