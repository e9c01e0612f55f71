/*
 * Two read-only structs each expose one Direct3D 11 feature-support flag as a bool, and each
 * reports through Feature which feature it answers. D3D11Features hands out their default values.
 * Each flag is stored as a 4-byte Win32 BOOL and converted to bool on read, so any nonzero stored
 * value reads as true. A default instance holds zero and so reports false, while its Feature
 * property still names the right feature.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct3D11
{
    /// <inheritdoc cref="D3D11Feature.Doubles"/>
    internal readonly struct D3D11FeatureDataDoubles : ID3D11FeatureData, IInternalImpl
    {
        /// <summary>
        /// The field is kept as BOOL rather than bool so it has the 4-byte width of the native
        /// flag; the constructor's bool argument is converted on assignment.
        /// </summary>
        private readonly TerraFX.Interop.Windows.BOOL doublePrecisionFloatShaderOps;

        public D3D11Feature Feature => D3D11Feature.Doubles;

        /// <inheritdoc cref="D3D11_FEATURE_DATA_DOUBLES.DoublePrecisionFloatShaderOps"/>
        public bool DoublePrecisionFloatShaderOps => doublePrecisionFloatShaderOps;

        internal D3D11FeatureDataDoubles(bool doublePrecisionFloatShaderOps)
        {
            this.doublePrecisionFloatShaderOps = doublePrecisionFloatShaderOps;
        }

        /// <summary>
        /// This empty explicit implementation has no behaviour; it exists only to satisfy
        /// IInternalImpl.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <inheritdoc cref="D3D11Feature.D3D10XHardwareOptions"/>
    internal readonly struct D3D11FeatureDataD3D10XHardwareOptions : ID3D11FeatureData, IInternalImpl
    {
        private readonly TerraFX.Interop.Windows.BOOL computeShadersPlusRawAndStructuredBuffersViaShader4x;

        public D3D11Feature Feature => D3D11Feature.D3D10XHardwareOptions;

        /// <inheritdoc cref="D3D11_FEATURE_DATA_D3D10_X_HARDWARE_OPTIONS.ComputeShaders_Plus_RawAndStructuredBuffers_Via_Shader_4_x"/>
        public bool ComputeShadersPlusRawAndStructuredBuffersViaShader4x => computeShadersPlusRawAndStructuredBuffersViaShader4x;

        internal D3D11FeatureDataD3D10XHardwareOptions(bool computeShadersPlusRawAndStructuredBuffersViaShader4x)
        {
            this.computeShadersPlusRawAndStructuredBuffersViaShader4x = computeShadersPlusRawAndStructuredBuffersViaShader4x;
        }

        /// <summary>
        /// The same empty marker implementation as in the struct above.
        /// </summary>
        void IInternalImpl.InternalImplementationOnly()
        {
        }
    }

    /// <summary>
    /// Provides default instances of the Direct3D 11 feature data types.
    /// </summary>
    internal static class D3D11Features
    {
        /// <inheritdoc cref="D3D11Feature.Doubles"/>
        public static D3D11FeatureDataDoubles Doubles => default;

        /// <inheritdoc cref="D3D11Feature.D3D10XHardwareOptions"/>
        public static D3D11FeatureDataD3D10XHardwareOptions D3D10XHardwareOptions => default;
    }
}
