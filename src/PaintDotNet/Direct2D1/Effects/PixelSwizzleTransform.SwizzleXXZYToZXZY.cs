/*
 * Defines three Direct2D pixel shaders that put input X in the second slot, input Z in the third
 * and input Y in alpha, differing only in the first slot (X, Y or Z). Each shader is paired with a
 * factory that native code calls to create the effect. Direct2D passes the factory a pointer to
 * fill, CreateEffectUnsafe builds the effect for that shader type there, and the int result
 * travels back as the HRESULT. SwizzleYXZYShader and SwizzleZXZYShader also take their transforms
 * from PixelShaderTransforms.CreateDefault.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// Each shader reads only the input pixel at its own position, so output pixels map one-to-one to
/// input pixels.
/// </summary>
internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXZYShader : IPixelShader<SwizzleXXZYShader>
    {
        public Float4 Execute()
        {
            // Alpha takes the input's green and input alpha is dropped: (0.2, 0.5, 0.8, 1.0)
            // becomes (0.2, 0.2, 0.8, 0.5).
            return D2D.GetInput(0).XXZY;
        }

        /// <summary>
        /// Direct2D calls this natively as the effect factory, so managed code cannot call it; the
        /// int goes back as the HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXXZYEffect(void** effectImpl)
        {
            // Returns CreateEffectUnsafe's status as is, so a failure reaches Direct2D as a
            // failing HRESULT in the int.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXZYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXZYShader : IPixelShader<SwizzleYXZYShader>
    {
        /// <summary>
        /// Explicit interface implementation, reachable only through
        /// IPixelShader&lt;SwizzleYXZYShader&gt;.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXZYShader>.CreateTransform(in SwizzleYXZYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // (0.2, 0.5, 0.8, 1.0) becomes (0.5, 0.2, 0.8, 0.5).
            return D2D.GetInput(0).YXZY;
        }

        /// <summary>
        /// Stdcall matches the native factory signature. UnmanagedCallersOnly also requires a
        /// static method with blittable parameters, which is why the pointer arrives as void** and
        /// the result as int.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYXZYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXZYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXZYShader : IPixelShader<SwizzleZXZYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXZYShader>.CreateTransform(in SwizzleZXZYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // (0.2, 0.5, 0.8, 1.0) becomes (0.8, 0.2, 0.8, 0.5).
            return D2D.GetInput(0).ZXZY;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZXZYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXZYShader>(effectImpl);
        }
    }
}
