/*
 * A mutable description of blending for one render target, laid out as a BOOL, six blend enums and
 * a byte write mask. Properties are thin accessors. Only BlendEnable converts between bool and
 * BOOL, and only RenderTargetWriteMask casts between the byte field and D3D11ColorWriteEnable.
 */
namespace PaintDotNet.Direct3D11
{
    internal unsafe struct D3D11RenderTargetBlendDesc
    {
        private TerraFX.Interop.Windows.BOOL blendEnable;
        private D3D11Blend srcBlend;
        private D3D11Blend destBlend;
        private D3D11BlendOp blendOp;
        private D3D11Blend srcBlendAlpha;
        private D3D11Blend destBlendAlpha;
        private D3D11BlendOp blendOpAlpha;
        /// <summary>
        /// Stored as one byte, so setting a mask value above 255 keeps only its low eight bits, and
        /// the default of zero writes no channel.
        /// </summary>
        private byte renderTargetWriteMask;

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.BlendEnable"/>
        public bool BlendEnable
        {
            readonly get => blendEnable;
            set => blendEnable = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.SrcBlend"/>
        public D3D11Blend SrcBlend
        {
            readonly get => srcBlend;
            set => srcBlend = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.DestBlend"/>
        public D3D11Blend DestBlend
        {
            readonly get => destBlend;
            set => destBlend = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.BlendOp"/>
        public D3D11BlendOp BlendOp
        {
            readonly get => blendOp;
            set => blendOp = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.SrcBlendAlpha"/>
        public D3D11Blend SrcBlendAlpha
        {
            readonly get => srcBlendAlpha;
            set => srcBlendAlpha = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.DestBlendAlpha"/>
        public D3D11Blend DestBlendAlpha
        {
            readonly get => destBlendAlpha;
            set => destBlendAlpha = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.BlendOpAlpha"/>
        public D3D11BlendOp BlendOpAlpha
        {
            readonly get => blendOpAlpha;
            set => blendOpAlpha = value;
        }

        /// <inheritdoc cref="D3D11_RENDER_TARGET_BLEND_DESC.RenderTargetWriteMask"/>
        public D3D11ColorWriteEnable RenderTargetWriteMask
        {
            readonly get => (D3D11ColorWriteEnable)renderTargetWriteMask;
            // For example, a mask of value 15 is stored as byte 15 and read back unchanged as the
            // same enum value.
            set => renderTargetWriteMask = (byte)value;
        }
    }
}
