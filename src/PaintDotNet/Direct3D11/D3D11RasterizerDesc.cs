/*
 * A mutable value-type description of rasterizer settings whose private fields follow the native
 * D3D11_RASTERIZER_DESC, with each flag held as a 4-byte BOOL. Properties convert between bool and
 * BOOL on each access, so a stored nonzero value reads as true. Getters are marked readonly, which
 * lets them run on a readonly instance or an in parameter without a defensive copy.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11
{
    internal unsafe struct D3D11RasterizerDesc
    {
        /// <summary>
        /// A default instance has every field zero: each flag false and every bias value 0.
        /// </summary>
        private D3D11FillMode fillMode;
        private D3D11CullMode cullMode;
        /// <summary>
        /// When false, triangles wound clockwise are the front faces that CullMode measures
        /// against.
        /// </summary>
        private TerraFX.Interop.Windows.BOOL frontCounterClockwise;
        /// <summary>
        /// DepthBias is an integer count, while DepthBiasClamp and SlopeScaledDepthBias are floats.
        /// </summary>
        private int depthBias;
        private float depthBiasClamp;
        private float slopeScaledDepthBias;
        private TerraFX.Interop.Windows.BOOL depthClipEnable;
        private TerraFX.Interop.Windows.BOOL scissorEnable;
        private TerraFX.Interop.Windows.BOOL multisampleEnable;
        private TerraFX.Interop.Windows.BOOL antialiasedLineEnable;

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.FillMode"/>
        public D3D11FillMode FillMode
        {
            readonly get => fillMode;
            // Setters are not readonly, so they need a writable variable; calling one on a copy
            // changes only that copy.
            set => fillMode = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.CullMode"/>
        public D3D11CullMode CullMode
        {
            readonly get => cullMode;
            set => cullMode = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.FrontCounterClockwise"/>
        public bool FrontCounterClockwise
        {
            readonly get => frontCounterClockwise;
            set => frontCounterClockwise = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.DepthBias"/>
        public int DepthBias
        {
            readonly get => depthBias;
            set => depthBias = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.DepthBiasClamp"/>
        public float DepthBiasClamp
        {
            readonly get => depthBiasClamp;
            set => depthBiasClamp = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.SlopeScaledDepthBias"/>
        public float SlopeScaledDepthBias
        {
            readonly get => slopeScaledDepthBias;
            set => slopeScaledDepthBias = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.DepthClipEnable"/>
        public bool DepthClipEnable
        {
            readonly get => depthClipEnable;
            set => depthClipEnable = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.ScissorEnable"/>
        public bool ScissorEnable
        {
            readonly get => scissorEnable;
            set => scissorEnable = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.MultisampleEnable"/>
        public bool MultisampleEnable
        {
            readonly get => multisampleEnable;
            set => multisampleEnable = value;
        }

        /// <inheritdoc cref="D3D11_RASTERIZER_DESC.AntialiasedLineEnable"/>
        public bool AntialiasedLineEnable
        {
            readonly get => antialiasedLineEnable;
            set => antialiasedLineEnable = value;
        }
    }
}
