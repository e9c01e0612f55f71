using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
namespace PaintDotNet.Direct2D1.Effects;

partial class AffineTransform2DEffect2
{
    partial class LinearMultisample4xDrawTransform
    {
		internal readonly partial struct TranslationOnlyHardBorderShader : ID2D1PixelShader
		{
			public Float4 Execute()
			{
			    Float2 scenePos = D2D.GetScenePosition().XY;
			    // Only a translation maps the scene position into source space here. No scale or
			    // rotation is applied.
			    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

				// Sample in a square pattern in the destination pixel.
			    Float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
			    Float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
			    Float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
			    Float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);

				// OOB checking is done (uniquely) per position. This keeps us from sampling "back on screen"
				// if the source rect has a transparent border.
			    Float4 linearSample = this.borderConstants.GetSample(samplePos);
			    Float4 sample1 = this.borderConstants.GetSample(samplePos1);
			    Float4 sample2 = this.borderConstants.GetSample(samplePos2);
			    Float4 sample3 = this.borderConstants.GetSample(samplePos3);
			    Float4 sample4 = this.borderConstants.GetSample(samplePos4);

				// This is a simple average of the samples, modulated by the linear sample so that
				// extremely small (sub-pixel) scales behave correctly (i.e. visually continuous).
			    return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
			}

			/// <summary>
			/// Direct2D calls this through a native stdcall function pointer, so managed code
			/// cannot call it directly and its signature must stay blittable.
			/// </summary>
			[UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
			internal static unsafe int CreateEffect(void** effectImpl)
			{
			    // The int result goes straight back to Direct2D as the status of creating the
			    // effect for this shader type.
			    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlyHardBorderShader>(effectImpl);
			}
		}
	}
}
