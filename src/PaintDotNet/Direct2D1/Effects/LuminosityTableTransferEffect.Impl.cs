/*
 * Remaps each pixel's luminance through a float lookup table as a Direct2D custom effect. The
 * transform graph chains three nodes: an alpha conversion, a pixel shader that samples the table
 * as a 1D texture, and a conversion back. Before each render, the table property is uploaded as a
 * resource texture and its length is passed as a shader constant. The shader shifts RGB by the
 * change in luminance and pulls out-of-range colors back toward the new luminance.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using System;
using System.Collections.Generic;
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics;
using TerraFX.Interop.Windows;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    partial class LuminosityTableTransferEffect
    {
        internal sealed partial class Impl
            : CustomEffectImpl<LuminosityTableTransferEffect.Props>
        {
            private EffectTransform<ConvertAlphaEffect> convertInputAlpha;
            private EffectTransform<PixelShaderEffect<LuminosityTableTransferShader>> shader;
            private EffectTransform<ConvertAlphaEffect> convertOutputAlpha;

            /// <summary>
            /// Releases the three graph nodes created in OnInitialize before the base class
            /// disposes.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.convertInputAlpha, disposing);
                DisposableUtil.Free(ref this.shader, disposing);
                DisposableUtil.Free(ref this.convertOutputAlpha, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // With two entries and linear filtering, the default table is an identity map:
                // luminance 0 samples u=0.25 (the first texel center, giving 0) and luminance 1
                // samples u=0.75 (giving 1).
                Properties.LuminosityTable.SetValue([0f, 1f]);
                Properties.AlphaMode.SetValue(LuminosityTableTransferAlphaMode.Premultiplied);

                this.convertInputAlpha = TransformGraph.AddNode(new ConvertAlphaEffect(EffectContext), true);
                this.shader = TransformGraph.AddNode(new PixelShaderEffect<LuminosityTableTransferShader>(EffectContext), true);
                this.convertOutputAlpha = TransformGraph.AddNode(new ConvertAlphaEffect(EffectContext), true);

                // Data flows from the effect input through the input alpha conversion and the
                // shader to the output alpha conversion, which becomes the effect's output.
                TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
                TransformGraph.ConnectNode(this.convertInputAlpha, this.shader, 0);
                TransformGraph.ConnectNode(this.shader, this.convertOutputAlpha, 0);
                TransformGraph.SetOutputNode(this.convertOutputAlpha);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                IReadOnlyList<float> luminosityTable = Properties.LuminosityTable.GetValue();
                LuminosityTableTransferAlphaMode alphaMode = Properties.AlphaMode.GetValue();

                // The shader works on unpremultiplied color, so premultiplied input is converted
                // first. Otherwise the measured luminance would be scaled by alpha; in straight
                // mode no conversion is needed.
                this.convertInputAlpha.Effect.Properties.Mode.SetValue(
                    alphaMode == LuminosityTableTransferAlphaMode.Straight
                        ? ConvertAlphaMode.None
                        : ConvertAlphaMode.PremultipliedToAlpha);

                using PooledNativeList<float> unmanagedLuminosityTable = PooledNativeList<float>.Get(luminosityTable);
                using ExtentPtrHandle<float> table = unmanagedLuminosityTable.AcquireExtent();
                using PixelShaderResourceTexture1D luminosityTable1D = new(table, TextureFilter.MinMagMipLinear, ExtendMode.Clamp);

                // Slot 1 matches the shader's D2DResourceTextureIndex(1). Linear filtering
                // interpolates between table entries, and clamping holds coordinates at the
                // table's ends.
                this.shader.Effect.Properties.ResourceTexture(1).SetValue(luminosityTable1D);
                // The length lets Execute map luminance onto texel centers of the texture just
                // bound.
                this.shader.Effect.Properties.Constants.SetValue(new LuminosityTableTransferShader(luminosityTable.Count));

                this.convertOutputAlpha.Effect.Properties.Mode.SetValue(
                    alphaMode == LuminosityTableTransferAlphaMode.Straight
                        ? ConvertAlphaMode.None
                        : ConvertAlphaMode.AlphaToPremultiplied);

                base.OnPrepareForRender(changeType);
            }

            [AutoConstructor]
            [D2DInputCount(1)]
            [D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct LuminosityTableTransferShader
                : IPixelShader<LuminosityTableTransferShader>
            {
                private readonly int tableLength;

                /// <summary>
                /// Excluded from the generated constructor, so the shader constants carry only
                /// tableLength and the texture is bound separately.
                /// </summary>
                [AutoConstructorIgnore]
                [D2DResourceTextureIndex(1)]
                private readonly D2D1ResourceTexture1D<float> luminanceTable;

                static IPixelShaderTransformImpl IPixelShader<LuminosityTableTransferShader>.CreateTransform(in LuminosityTableTransferShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(shader);
                }

                /// <summary>
                /// Uses the Rec. 601 luma weights.
                /// </summary>
                private static float GetLuminance(Float3 color)
                {
                    return Hlsl.Dot(color, new Float3(0.299f, 0.587f, 0.114f));
                }

                /// <summary>
                /// Adds deltaL to every channel, then, if a channel leaves [0,1], scales the color
                /// toward l so that channel lands exactly on the bound while l is kept. For (1.2,
                /// 0.9, 0.6), l≈0.9555, and the factor (1−0.9555)/(1.2−0.9555)≈0.182 brings R to
                /// about 1.0.
                /// </summary>
                private static Float3 ChangeLuminance(Float3 input, float deltaL)
                {
                    Float3 crgb = input + deltaL;
                    float l = GetLuminance(crgb);
                    float minRGB = Hlsl.Min(crgb.R, Hlsl.Min(crgb.G, crgb.B));
                    float maxRGB = Hlsl.Max(crgb.R, Hlsl.Max(crgb.G, crgb.B));

                    if (minRGB < 0)
                    {
                        return l + (crgb - l) * (l / (l - minRGB));
                    }
                    else if (maxRGB > 1)
                    {
                        return l + (crgb - l) * ((1 - l) / (maxRGB - l));
                    }
                    else
                    {
                        return crgb;
                    }
                }

                [D2DShaderProfile(D2D1ShaderProfile.PixelShader50)]
                public Float4 Execute()
                {
                    Float4 input = D2D.GetInput(0);
                    float oldL = GetLuminance(input.RGB);

                    // index 0.0 => sample 0.5f
                    // index 1.0 => sample (n-0.5)/n
                    float tableU = (oldL * (this.tableLength - 1) + 0.5f) / this.tableLength;
                    // Clamps the table output to [0,1] whatever values the table holds.
                    float newL = Hlsl.Saturate(this.luminanceTable.Sample(tableU));

                    float deltaL = newL - oldL;
                    Float3 outputRGB = ChangeLuminance(input.RGB, deltaL);
                    // Saturate absorbs any small excess left after ChangeLuminance; alpha passes
                    // through unchanged.
                    return new(Hlsl.Saturate(outputRGB), input.A);
                }

                /// <summary>
                /// A stdcall entry point that lets native Direct2D create an instance of this
                /// shader's effect.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<LuminosityTableTransferShader>(effectImpl);
                }
            }
        }
    }
}
