/*
 * Mutable struct grouping three stencil outcome operations with the stencil comparison for one
 * face.
 */
namespace PaintDotNet.Direct3D11;

internal struct D3D11DepthStencilOpDesc
{
    public D3D11StencilOp StencilFailOp { get; set; }
    public D3D11StencilOp StencilDepthFailOp { get; set; }
    public D3D11StencilOp StencilPassOp { get; set; }
    public D3D11ComparisonFunc StencilFunc { get; set; }
}
