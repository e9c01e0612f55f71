/*
 * Builds a GPU emboss filter as a chain of four stages: alpha conversion, grayscale, a 3x3
 * convolution whose weights depend on a light angle, and a mid-gray offset. Props exposes the
 * single image input plus Angle and AlphaMode, stored at property indices 0 and 1. Impl creates
 * and links the stages once in OnInitialize, then copies the current property values into them in
 * OnPrepareForRender before each render.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu
{
    public sealed class PdnEmbossEffect
        : CustomEffect<PdnEmbossEffect.Props>
    {
        public PdnEmbossEffect(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected internal override string GetDisplayName()
            {
                return $"{PdnResources.GetString("EmbossEffect.Name")} (PDN)";
            }

            protected internal override string GetCategory()
            {
                return EffectCategories.Stylize;
            }

            protected internal override string GetAuthor()
            {
                return "Paint.NET";
            }

            protected internal override string GetDescription()
            {
                return "Generates a black and white image where the edges have been given a three-dimensional highlight similar to physical embossing.";
            }

            /// <summary>
            /// Default light angle of 0 degrees; OnPrepareForRender reads the value as degrees and
            /// converts it to radians.
            /// </summary>
            private static readonly EffectPropertyValueSpec angleSpec = new(
                defaultValue: 0f);

            public EffectInputAccessor Input => CreateInputAccessor(0);

            public EffectPropertyAccessor<float> Angle => CreateFloatPropertyAccessor(0, angleSpec);

            private static readonly EffectPropertyValueSpec alphaModeSpec = new(
                defaultValue: PdnEmbossAlphaMode.Premultiplied);

            /// <summary>
            /// Chooses whether the first stage treats the input as premultiplied or straight alpha.
            /// </summary>
            public EffectPropertyAccessor<PdnEmbossAlphaMode> AlphaMode => CreateEnumPropertyAccessor<PdnEmbossAlphaMode>(1, alphaModeSpec);
        }

        private sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// Each stage is kept twice: as the effect, whose properties are set later, and as the
            /// transform node the graph holds. Dispose releases both.
            /// </summary>
            private ConvertAlphaEffect? convertInputAlphaEffect;
            private ITransformNode? convertInputAlphaTransform;

            private GrayscaleEffect? grayscaleEffect;
            private ITransformNode? grayscaleTransform;

            private ConvolveMatrixEffect? convolveMatrixEffect;
            private ITransformNode? convolveMatrixTransform;

            private HlslBinaryOperatorEffect? colorOffsetEffect;
            private ITransformNode? colorOffsetTransform;

            public Impl()
            {
            }

            /// <summary>
            /// Frees every stage's effect and transform node before the base class is disposed.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.convertInputAlphaEffect, disposing);
                DisposableUtil.Free(ref this.convertInputAlphaTransform, disposing);

                DisposableUtil.Free(ref this.grayscaleEffect, disposing);
                DisposableUtil.Free(ref this.grayscaleTransform, disposing);

                DisposableUtil.Free(ref this.convolveMatrixEffect, disposing);
                DisposableUtil.Free(ref this.convolveMatrixTransform, disposing);

                DisposableUtil.Free(ref this.colorOffsetEffect, disposing);
                DisposableUtil.Free(ref this.colorOffsetTransform, disposing);

                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Resets both properties to the same defaults their specs declare.
                this.Properties.Angle.SetValue(0f);
                this.Properties.AlphaMode.SetValue(PdnEmbossAlphaMode.Premultiplied);

                this.convertInputAlphaEffect = new(this.EffectContext);
                this.grayscaleEffect = new(this.EffectContext);
                this.convolveMatrixEffect = new(this.EffectContext);

                // PreserveAlpha keeps the alpha channel out of the convolution. Hard border mode
                // keeps the convolved output within the input's bounds instead of letting its
                // edges soften.
                this.convolveMatrixEffect.Properties.PreserveAlpha.SetValue(true);
                this.convolveMatrixEffect.Properties.BorderMode.SetValue(BorderMode.Hard);

                this.colorOffsetEffect = new(this.EffectContext);
                this.colorOffsetEffect.Properties.Parameter1.SetValue(HlslEffectParameter.Source);
                this.colorOffsetEffect.Properties.Operator.SetValue(HlslBinaryOperator.Add);
                this.colorOffsetEffect.Properties.Parameter2.SetValue(HlslEffectParameter.Custom);
                // About 0.502 is added to red, green and blue only, since the fourth component is
                // 0. The kernel's weights sum to zero, so a flat area convolves to 0 and comes out
                // mid-gray, while edges become lighter or darker.
                this.colorOffsetEffect.Properties.Value2.SetValue(new Vector4Float(128f / 255f, 128f / 255f, 128f / 255f, 0f));

                this.convertInputAlphaTransform = this.EffectContext.CreateTransformNodeFromEffect(this.convertInputAlphaEffect);
                this.grayscaleTransform = this.EffectContext.CreateTransformNodeFromEffect(this.grayscaleEffect);
                this.convolveMatrixTransform = this.EffectContext.CreateTransformNodeFromEffect(this.convolveMatrixEffect);
                this.colorOffsetTransform = this.EffectContext.CreateTransformNodeFromEffect(this.colorOffsetEffect);

                // All nodes must be in the graph before ConnectNode and SetOutputNode can refer to
                // them.
                this.TransformGraph.AddNode(this.convertInputAlphaTransform);
                this.TransformGraph.AddNode(this.grayscaleTransform);
                this.TransformGraph.AddNode(this.convolveMatrixTransform);
                this.TransformGraph.AddNode(this.colorOffsetTransform);

                // Data flows from effect input 0 to alpha conversion, then grayscale, then
                // convolution, then offset, and the offset node is the graph's output.
                this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlphaTransform, 0);
                this.TransformGraph.ConnectNode(this.convertInputAlphaTransform, this.grayscaleTransform, 0);
                this.TransformGraph.ConnectNode(this.grayscaleTransform, this.convolveMatrixTransform, 0);
                this.TransformGraph.ConnectNode(this.convolveMatrixTransform, this.colorOffsetTransform, 0);
                this.TransformGraph.SetOutputNode(this.colorOffsetTransform);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                // The stage fields are set in OnInitialize, so that method must already have run;
                // the null-forgiving operators below rely on it.
                float angle = this.Properties.Angle.GetValue();
                PdnEmbossAlphaMode alphaMode = this.Properties.AlphaMode.GetValue();
                this.convertInputAlphaEffect!.Properties.Mode.SetValue(alphaMode == PdnEmbossAlphaMode.Premultiplied ? ConvertAlphaMode.Premultiplied : ConvertAlphaMode.Straight);

                // Converts degrees to radians after subtracting 180. For example, Angle 0 gives
                // -π.
                var angleRad = (angle - 180f) * 2f * float.Pi / 360;
                var angleStep = float.Pi / 4;
                // Each of the eight neighbours gets the cosine of an angle. The angles start at
                // angleRad for the middle-left cell and go clockwise around the ring in 45° steps,
                // and the centre weight is 0. Because eight equally spaced cosines sum to zero,
                // the kernel sums to zero. For Angle 0 the rows are [-0.707, 0, 0.707], [-1, 0, 1]
                // and [-0.707, 0, 0.707], so right-hand neighbours count positive and left-hand
                // ones negative.
                this.convolveMatrixEffect!.Properties.SetKernelMatrixAndSize(
                    new float[,]
                    {
                        {
                            float.Cos(angleRad + angleStep),
                            float.Cos(angleRad + 2 * angleStep),
                            float.Cos(angleRad + 3 * angleStep)
                        },
                        {
                            float.Cos(angleRad),
                            0,
                            float.Cos(angleRad + 4 * angleStep)
                        },
                        {
                            float.Cos(angleRad - angleStep),
                            float.Cos(angleRad - 2 * angleStep),
                            float.Cos(angleRad - 3 * angleStep)
                        }
                    });

                // Lets the base class finish preparing once the sub-effect properties are updated.
                base.OnPrepareForRender(changeType);
            }
        }
    }
}
