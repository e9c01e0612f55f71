// Stand-in for the TerraFX.Interop.DirectX package, written by hand: the default that d3d11.h's
// CD3D11_BLEND_DESC(D3D11_DEFAULT) constructor gives, which gen/gen.py does not emit (it reads C
// structs, not C++ helper constructors).
#pragma warning disable CS1591

using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D3D11_BLEND;
using static TerraFX.Interop.DirectX.D3D11_BLEND_OP;

namespace TerraFX.Interop.DirectX;

public unsafe partial struct D3D11_BLEND_DESC
{
    /// <summary>No alpha-to-coverage, one blend for all targets, and for each of the eight render
    /// targets blending off (source ONE, destination ZERO, ADD for colour and alpha) with all four
    /// channels written (D3D11_COLOR_WRITE_ENABLE_ALL).</summary>
    public static D3D11_BLEND_DESC DEFAULT
    {
        get
        {
            D3D11_BLEND_DESC desc = default;
            desc.AlphaToCoverageEnable = BOOL.FALSE;
            desc.IndependentBlendEnable = BOOL.FALSE;
            for (int i = 0; i < 8; i++)
            {
                desc.RenderTarget[i] = new D3D11_RENDER_TARGET_BLEND_DESC
                {
                    BlendEnable = BOOL.FALSE,
                    SrcBlend = D3D11_BLEND_ONE,
                    DestBlend = D3D11_BLEND_ZERO,
                    BlendOp = D3D11_BLEND_OP_ADD,
                    SrcBlendAlpha = D3D11_BLEND_ONE,
                    DestBlendAlpha = D3D11_BLEND_ZERO,
                    BlendOpAlpha = D3D11_BLEND_OP_ADD,
                    RenderTargetWriteMask = 0x0F,
                };
            }

            return desc;
        }
    }
}
