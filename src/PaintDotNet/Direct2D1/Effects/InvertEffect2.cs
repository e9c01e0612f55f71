/*
 * Defines a Direct2D invert effect that replaces each color channel with one minus its value and
 * leaves alpha unchanged. Its input passes through a three-node transform graph: an
 * alpha-conversion node, a pixel shader that does the inversion, and a second alpha-conversion
 * node. The AlphaMode property sets both conversion nodes before each render. With Straight, both
 * nodes pass pixels through. With Premultiplied, the color is un-premultiplied before inversion
 * and premultiplied again afterwards.
 */
using PaintDotNet.Direct2D1;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    public sealed class InvertEffect2
        : CustomEffect<InvertEffect2.Props>
    {
        public InvertEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Builds the effect and sets its single input and the alpha mode in one step.
        /// </summary>
        public InvertEffect2(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            InvertAlphaMode2 alphaMode)
            : this(factory)
        {
            this.Properties.Input.Set(input, true);
            this.Properties.AlphaMode.SetValue(in alphaMode);
        }

        public sealed class Props
            : CustomEffectProperties
        {
            protected override CustomEffectImpl CreateImpl() => new Impl();

            protected internal override string GetDisplayName() => "Invert 2";
            protected internal override string GetCategory() => EffectCategories.Photo;
            protected internal override string GetAuthor() => "Paint.NET";
            protected internal override string GetDescription() => "Inverts the colors in an image. Supports straight alpha format.";

            /// <summary>
            /// Gives the alpha-mode property a default of Premultiplied, which OnInitialize also
            /// applies.
            /// </summary>
            private static readonly EffectPropertyValueSpec alphaModeSpec = new(
                InvertAlphaMode2.Premultiplied,
                null,
                null
                );

            public EffectInputAccessor Input => CreateInputAccessor(0);
            public EffectPropertyAccessor<InvertAlphaMode2> AlphaMode => CreateEnumPropertyAccessor<InvertAlphaMode2>(0, alphaModeSpec);
        }

        internal sealed class Impl
            : CustomEffectImpl<Props>
        {
            /// <summary>
            /// The two conversion effects are kept as fields so OnPrepareForRender can change their
            /// modes after the graph is built.
            /// </summary>
            private ConvertAlphaEffect? convertInputAlphaEffect = null;
            private ConvertAlphaEffect? convertOutputAlphaEffect = null;

            private ITransformNode? convertInputAlphaTransform = null;
            private PixelShaderTransform<InvertShader>? invertTransform = null;
            private ITransformNode? convertOutputAlphaTransform = null;

            public Impl()
            {
            }

            /// <summary>
            /// Frees the wrapped conversion effects and all three graph nodes before the base class
            /// cleans up.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.convertInputAlphaEffect, disposing);
                DisposableUtil.Free(ref this.convertOutputAlphaEffect, disposing);

                DisposableUtil.Free(ref this.convertInputAlphaTransform, disposing);
                DisposableUtil.Free(ref this.invertTransform, disposing);
                DisposableUtil.Free(ref this.convertOutputAlphaTransform, disposing);

                base.Dispose(disposing);
            }

            /// <summary>
            /// Builds the graph once; the node fields used later by OnPrepareForRender and Dispose
            /// are assigned here.
            /// </summary>
            protected override void OnInitialize()
            {
                this.Properties.AlphaMode.SetValue(InvertAlphaMode2.Premultiplied);

                this.convertInputAlphaEffect = new ConvertAlphaEffect(EffectContext);
                this.convertOutputAlphaEffect = new ConvertAlphaEffect(EffectContext);

                this.convertInputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(convertInputAlphaEffect);
                this.invertTransform = new PixelShaderTransform<InvertShader>(EffectContext);
                this.convertOutputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(convertOutputAlphaEffect);

                this.TransformGraph.AddNode(this.convertInputAlphaTransform);
                this.TransformGraph.AddNode(this.invertTransform);
                this.TransformGraph.AddNode(this.convertOutputAlphaTransform);

                // Wires effect input 0 into the first node, then each node into input 0 of the
                // next, and makes the last node the effect's output.
                this.TransformGraph.ConnectToEffectInput(0, this.convertInputAlphaTransform, 0);
                this.TransformGraph.ConnectNode(this.convertInputAlphaTransform, this.invertTransform, 0);
                this.TransformGraph.ConnectNode(this.invertTransform, this.convertOutputAlphaTransform, 0);
                this.TransformGraph.SetOutputNode(this.convertOutputAlphaTransform);

                base.OnInitialize();
            }

            /// <summary>
            /// Runs before rendering, so a changed AlphaMode takes effect on the next render; the
            /// null-forgiving operators depend on OnInitialize having run first.
            /// </summary>
            protected override void OnPrepareForRender(ChangeType changeType)
            {
                var alphaMode = this.Properties.AlphaMode.GetValue();
                // Inverting premultiplied data directly would be wrong. A straight red of 0.2 at
                // alpha 0.5 is stored as 0.1, and 1 − 0.1 gives 0.9, which is more than alpha.
                // Converting first gives 0.2, inverted to 0.8, then premultiplied again to 0.4.
                this.convertInputAlphaEffect!.Properties.Mode.SetValue(
                    alphaMode == InvertAlphaMode2.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.PremultipliedToStraight);
                this.convertOutputAlphaEffect!.Properties.Mode.SetValue(
                    alphaMode == InvertAlphaMode2.Straight ? ConvertAlphaMode.Passthrough : ConvertAlphaMode.StraightToPremultiplied);
                base.OnPrepareForRender(changeType);
            }

            [D2DInputCount(1)]
            [D2DInputSimple(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct InvertShader
                : IPixelShader<InvertShader>
            {
                /// <summary>
                /// Uses the default transform for this shader, which becomes the middle node of the
                /// graph.
                /// </summary>
                static IPixelShaderTransformImpl IPixelShader<InvertShader>.CreateTransform(in InvertShader shader)
                {
                    return PixelShaderTransforms.CreateDefault(in shader);
                }

                /// <summary>
                /// Samples input 0 at the current pixel with point filtering, so pixels are not
                /// blended with their neighbours.
                /// </summary>
                public Float4 Execute()
                {
                    Float4 input = D2D.GetInput(0);
                    // An input of (0.2, 0.7, 1.0, a) becomes (0.8, 0.3, 0.0, a).
                    return new Float4(1 - input.RGB, input.A);
                }
            }
        }
    }
}
