using System;
using System.Runtime.InteropServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class MedianSamplerEffect
{
    internal sealed partial class Impl
    {
        private sealed partial class MinMaxAccurate2xF16ComputeTransform
        {
            /// <summary>
            /// The run list is bound after the one input, as HiLoP0orP1Shader binds it.
            /// </summary>
            private const int samplingOffsetsRleTextureIndex = 1;

            private ShaderConstants constants;

            /// <summary>
            /// Takes the sampling rect (for the rect mapping) and the run list that OnPrepareForRender
            /// packs (X, Y, length, 0 as int bits), whose length goes into the constant buffer.
            /// </summary>
            public void SetData(RectInt32 samplingRect, ExtentPtr<Vector4Float> samplingOffsetsRle)
            {
                HiLoTransform newTransform = new HiLoTransform(samplingRect);
                DisposableUtil.Free(ref this.transform);
                this.transform = newTransform;

                this.constants = new ShaderConstants(checked(samplingOffsetsRle.Length));

                // The compute info is handed over when the transform is added to the graph, so it
                // is there by the time the effect prepares; the bound texture is kept by Direct2D.
                if (this.hasComputeInfo)
                {
                    if (!this.loaded)
                    {
                        // The shader's ID and HLSL source are static fields that nothing in the code
                        // fills in.
                        if (bytecodeLazy is null)
                        {
                            throw new InvalidOperationException("the min/max compute shader's HLSL source is not in the code");
                        }

                        if (!this.EffectContext.IsShaderLoaded(in shaderID))
                        {
                            this.EffectContext.LoadComputeShader(in shaderID, bytecodeLazy.Value);
                        }

                        this.ComputeInfo.SetComputeShader(in shaderID);
                        this.loaded = true;
                    }

                    this.ComputeInfo.SetComputeShaderConstantBuffer(MemoryMarshal.AsBytes(new ReadOnlySpan<ShaderConstants>(in this.constants)));
                    using PixelShaderResourceTexture1D texture = new(samplingOffsetsRle, TextureFilter.MinMagMipPoint, ExtendMode.Clamp, null);
                    using IResourceTexture resourceTexture = texture.CreateResourceTexture(this.EffectContext);
                    this.ComputeInfo.SetResourceTexture(samplingOffsetsRleTextureIndex, resourceTexture);
                }
            }
        }

        private sealed partial class HiLoComputeTransform
        {
            /// <summary>
            /// The run list is bound after the three inputs (image, min, max).
            /// </summary>
            private const int samplingOffsetsRleTextureIndex = 3;

            private ShaderConstants constants;

            /// <summary>
            /// Takes the target area (sample count times percentile), the iteration count
            /// (precision bits), the sampling rect (constants and rect mapping) and the run list.
            /// </summary>
            public void SetData(float targetArea, int iterations, RectInt32 samplingRect, ExtentPtr<Vector4Float> samplingOffsetsRle)
            {
                HiLoTransform newTransform = new HiLoTransform(samplingRect);
                DisposableUtil.Free(ref this.transform);
                this.transform = newTransform;

                this.constants = new ShaderConstants(targetArea, iterations, checked(samplingOffsetsRle.Length), samplingRect);

                // The compute info is handed over when the transform is added to the graph, so it
                // is there by the time the effect prepares; the bound texture is kept by Direct2D.
                if (this.hasComputeInfo)
                {
                    if (!this.loaded2ary)
                    {
                        // As above: the shader's ID and HLSL source are static fields that nothing
                        // in the code fills in.
                        if (hiLo2aryBytecodeLazy is null)
                        {
                            throw new InvalidOperationException("the hi/lo compute shader's HLSL source is not in the code");
                        }

                        if (!this.EffectContext.IsShaderLoaded(in hiLo2aryShaderID))
                        {
                            this.EffectContext.LoadComputeShader(in hiLo2aryShaderID, hiLo2aryBytecodeLazy.Value);
                        }

                        this.ComputeInfo.SetComputeShader(in hiLo2aryShaderID);
                        this.loaded2ary = true;
                    }

                    this.ComputeInfo.SetComputeShaderConstantBuffer(MemoryMarshal.AsBytes(new ReadOnlySpan<ShaderConstants>(in this.constants)));
                    using PixelShaderResourceTexture1D texture = new(samplingOffsetsRle, TextureFilter.MinMagMipPoint, ExtendMode.Clamp, null);
                    using IResourceTexture resourceTexture = texture.CreateResourceTexture(this.EffectContext);
                    this.ComputeInfo.SetResourceTexture(samplingOffsetsRleTextureIndex, resourceTexture);
                }
            }
        }
    }
}
