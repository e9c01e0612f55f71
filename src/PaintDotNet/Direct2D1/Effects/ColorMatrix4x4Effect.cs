/*
 * Applies a 4x4 color matrix to every pixel of one Direct2D image input, with an alpha mode that
 * sets how alpha is handled and an optional clamp of the result. The matrix, mode and flag are
 * stored as effect properties through Props. Impl builds five transform nodes once in
 * OnInitialize, then reads the properties in OnPrepareForRender and rebuilds its graph from them.
 * An identity matrix becomes a passthrough or a clamp-only chain, a matrix that Is3x3Matrix
 * accepts runs the cheaper Shader3x3 on RGB only, and any other matrix runs Shader4x4 between
 * alpha conversion steps.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Shaders;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class ColorMatrix4x4Effect
        : CustomEffect<ColorMatrix4x4Effect.Props>
    {
        public ColorMatrix4x4Effect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Sets the input and all three properties right after the base constructor; when the
        /// optional arguments are left out, colors are treated as premultiplied and the result is
        /// not clamped.
        /// </summary>
        public ColorMatrix4x4Effect(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            in Matrix4x4Float colorMatrix,
            ColorMatrixAlphaMode alphaMode = ColorMatrixAlphaMode.Premultiplied,
            bool clampOutput = false)
            : this(factory)
        {
            this.Properties.Input.Set(input, true);
            this.Properties.ColorMatrix.SetValue(in colorMatrix);
            this.Properties.AlphaMode.SetValue(in alphaMode);
            this.Properties.ClampOutput.SetValue(in clampOutput);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl()
            {
                return new Impl();
            }

            /// <summary>
            /// Input slot 0 is the one that ConnectToEffectInput(0, ...) and SetPassthroughGraph(0)
            /// refer to in OnPrepareForRender. Property indices 0 to 2 below are a separate
            /// numbering, and each one names a single stored value.
            /// </summary>
            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<Matrix4x4Float> ColorMatrix => CreateMatrix4x4FloatPropertyAccessor(0);

            public EffectPropertyAccessor<ColorMatrixAlphaMode> AlphaMode => CreateEnumPropertyAccessor<ColorMatrixAlphaMode>(1);

            public EffectPropertyAccessor<bool> ClampOutput => CreateBooleanPropertyAccessor(2);
        }

        internal sealed partial class Impl(): CustomEffectImpl<Props>
        {
            /// <summary>
            /// The five nodes are created once in OnInitialize and reused across renders. Depending
            /// on the matrix and the clamp flag, only a subset of them is linked into the graph at
            /// any time.
            /// </summary>
            private EffectTransform<ConvertAlphaEffect>? convertInputAlpha;
            private PixelShaderTransform<Shader4x4>? shader4x4;
            private PixelShaderTransform<Shader3x3>? shader3x3;
            private EffectTransform<ClampEffect>? clamp;
            private EffectTransform<ConvertAlphaEffect>? convertOutputAlpha;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.convertInputAlpha, disposing);
                DisposableUtil.Free(ref this.shader4x4, disposing);
                DisposableUtil.Free(ref this.shader3x3, disposing);
                DisposableUtil.Free(ref this.clamp, disposing);
                DisposableUtil.Free(ref this.convertOutputAlpha, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // With these defaults the matrix is the identity and clamping is off, so the first
                // render takes the plain passthrough branch.
                this.Properties.ColorMatrix.SetValue(Matrix4x4Float.Identity);
                this.Properties.AlphaMode.SetValue(ColorMatrixAlphaMode.Premultiplied);
                this.Properties.ClampOutput.SetValue(false);

                this.convertInputAlpha = new(new ConvertAlphaEffect(this.EffectContext), true);
                this.shader4x4 = new(this.EffectContext);
                this.shader3x3 = new(this.EffectContext);
                this.clamp = new(new ClampEffect(this.EffectContext), true);
                // Straight is correct in both alpha modes because the clamp always comes after
                // convertInputAlpha. That node either unpremultiplies the input or passes input
                // that is already straight.
                this.clamp.Effect.Properties.AlphaMode.SetValue(ClampAlphaMode.Straight);
                this.convertOutputAlpha = new(new ConvertAlphaEffect(this.EffectContext), true);

                // Every node is added here as well. OnPrepareForRender clears the graph and adds
                // back only the ones the current matrix and flags use.
                this.TransformGraph.AddNode(this.convertInputAlpha);
                this.TransformGraph.AddNode(this.shader4x4);
                this.TransformGraph.AddNode(this.shader3x3);
                this.TransformGraph.AddNode(this.clamp);
                this.TransformGraph.AddNode(this.convertOutputAlpha);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                Matrix4x4Float colorMatrix = this.Properties.ColorMatrix.GetValue();
                ColorMatrixAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();
                bool clampOutput = this.Properties.ClampOutput.GetValue();

                // In premultiplied mode the matrix must see straight colors, so the input is
                // unpremultiplied here and premultiplied again by convertOutputAlpha. In straight
                // mode both nodes pass pixels on unchanged.
                this.convertInputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == ColorMatrixAlphaMode.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Unpremultiply);
                this.clamp!.Effect.Properties.Enabled.SetValue(clampOutput);
                this.convertOutputAlpha!.Effect.Properties.Mode.SetValue(alphaMode == ColorMatrixAlphaMode.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.Premultiply);

                // The graph is rebuilt from scratch on every call. This lets a change of matrix or
                // flag between renders switch branches without leaving stale links behind.
                this.TransformGraph.Clear();

                if (colorMatrix.IsIdentity)
                {
                    if (clampOutput)
                    {
                        this.TransformGraph.AddNode(this.convertInputAlpha);
                        this.TransformGraph.AddNode(this.clamp);
                        this.TransformGraph.AddNode(this.convertOutputAlpha);
                        this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
                        this.TransformGraph.ConnectNode(this.convertInputAlpha, this.clamp, 0);
                        this.TransformGraph.ConnectNode(this.clamp, this.convertOutputAlpha, 0);
                        this.TransformGraph.SetOutputNode(this.convertOutputAlpha);
                    }
                    else
                    {
                        // An identity matrix with no clamp needs no work, so the effect's output
                        // is its input 0 unchanged.
                        this.TransformGraph.SetPassthroughGraph(0);
                    }
                }
                else if (colorMatrix.Is3x3Matrix())
                {
                    // Only the upper-left nine elements are copied, and the shader keeps alpha as
                    // it is. For example, an identity matrix with M11 = 2 turns the straight pixel
                    // (0.25, 0.5, 0.5, 1) into (0.5, 0.5, 0.5, 1).
                    Float3x3 m3x3 = new Float3x3(
                        colorMatrix.M11, colorMatrix.M12, colorMatrix.M13,
                        colorMatrix.M21, colorMatrix.M22, colorMatrix.M23,
                        colorMatrix.M31, colorMatrix.M32, colorMatrix.M33);
                    this.shader3x3!.SetConstants(new Shader3x3(m3x3));
                    if (clampOutput)
                    {
                        this.TransformGraph.AddNode(this.convertInputAlpha);
                        this.TransformGraph.AddNode(this.shader3x3);
                        this.TransformGraph.AddNode(this.clamp);
                        this.TransformGraph.AddNode(this.convertOutputAlpha);
                        this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
                        this.TransformGraph.ConnectNode(this.convertInputAlpha, this.shader3x3, 0);
                        this.TransformGraph.ConnectNode(this.shader3x3, this.clamp, 0);
                        this.TransformGraph.ConnectNode(this.clamp, this.convertOutputAlpha, 0);
                        this.TransformGraph.SetOutputNode(this.convertOutputAlpha);
                    }
                    else
                    {
                        // Without a clamp the alpha conversions can be skipped. Multiplying RGB by
                        // a 3x3 matrix is linear and leaves alpha the same, so applying it to
                        // premultiplied colors gives the same result as unpremultiplying,
                        // multiplying and premultiplying again.
                        this.TransformGraph.AddNode(this.shader3x3);
                        this.TransformGraph.ConnectToEffectInput(0, this.shader3x3, 0);
                        this.TransformGraph.SetOutputNode(this.shader3x3);
                    }
                }
                else
                {
                    // Unsafe.BitCast copies the raw bits of the 16 floats, so the element order
                    // carries over exactly as laid out in memory. This branch always runs the full
                    // chain: the clamp node is linked even when clampOutput is false, and its
                    // Enabled property, set above, controls it.
                    this.shader4x4!.SetConstants(new Shader4x4(Unsafe.BitCast<Matrix4x4Float, Float4x4>(colorMatrix)));
                    this.TransformGraph.AddNode(this.convertInputAlpha);
                    this.TransformGraph.AddNode(this.shader4x4);
                    this.TransformGraph.AddNode(this.clamp);
                    this.TransformGraph.AddNode(this.convertOutputAlpha);
                    this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlpha, 0);
                    this.TransformGraph.ConnectNode(this.convertInputAlpha, this.shader4x4, 0);
                    this.TransformGraph.ConnectNode(this.shader4x4, this.clamp, 0);
                    this.TransformGraph.ConnectNode(this.clamp, this.convertOutputAlpha, 0);
                    this.TransformGraph.SetOutputNode(this.convertOutputAlpha);
                }

                base.OnPrepareForRender(changeType);
            }

            [D2DInputCount(1)]
            [D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
            [D2DGeneratedPixelShaderDescriptor]
            [AutoConstructor]
            internal readonly partial struct Shader3x3
                : IPixelShader<Shader3x3>
            {
                static IPixelShaderTransformImpl IPixelShader<Shader3x3>.CreateTransform(in Shader3x3 shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                /// <summary>
                /// Filled by the generated constructor from the nine elements that
                /// OnPrepareForRender copies out of the 4x4 matrix.
                /// </summary>
                private readonly Float3x3 matrix;

                public Float4 Execute()
                {
                    // Each output pixel depends only on the input pixel at the same position,
                    // which matches the point filter and trivial sampling declared on the struct.
                    Float4 inputColor = D2D.GetInput(0);
                    // The RGB values form a row vector that is multiplied by the matrix. Alpha is
                    // copied unchanged into the result, which is why the unclamped 3x3 path needs
                    // no alpha conversion.
                    Float3 result = inputColor.RGB * this.matrix;
                    return new Float4(result, inputColor.A);
                }
            }

            [D2DInputCount(1)]
            [D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
            [D2DGeneratedPixelShaderDescriptor]
            [AutoConstructor]
            internal readonly partial struct Shader4x4
                : IPixelShader<Shader4x4>
            {
                static IPixelShaderTransformImpl IPixelShader<Shader4x4>.CreateTransform(in Shader4x4 shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                /// <summary>
                /// Receives the whole color matrix, reinterpreted bit for bit in
                /// OnPrepareForRender.
                /// </summary>
                private readonly Float4x4 matrix;

                public Float4 Execute()
                {
                    // All four channels, alpha included, go through the matrix. In premultiplied
                    // mode this input has been unpremultiplied first, so the fourth row and column
                    // act on straight values.
                    return D2D.GetInput(0) * this.matrix;
                }
            }
        }
    }
}
