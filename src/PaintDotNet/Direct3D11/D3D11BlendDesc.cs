/*
 * Managed mirror of the native Direct3D 11 blend description, laid out so a whole value can be
 * bit-cast to and from D3D11_BLEND_DESC; field order and sizes must match the native struct.
 */
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11;

internal struct D3D11BlendDesc
{
    /// <summary>
    /// Inline array of eight render-target blend descriptions; the single field sets the element
    /// type.
    /// </summary>
    [InlineArray(8)]
    public struct RenderTargetArray
    {
        private D3D11RenderTargetBlendDesc element0;
    }

    public static D3D11BlendDesc Default => Unsafe.BitCast<D3D11_BLEND_DESC, D3D11BlendDesc>(D3D11_BLEND_DESC.DEFAULT);

    private BOOL alphaToCoverageEnable;

    public bool AlphaToCoverageEnable
    {
        readonly get => alphaToCoverageEnable;
        set => alphaToCoverageEnable = value;
    }

    private BOOL independentBlendEnable;

    public bool IndependentBlendEnable
    {
        readonly get => independentBlendEnable;
        set => independentBlendEnable = value;
    }

    private RenderTargetArray renderTarget;

    public RenderTargetArray RenderTarget
    {
        readonly get => renderTarget;
        set => renderTarget = value;
    }
}
