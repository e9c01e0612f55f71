/*
 * Direct2D custom effect that replaces each pixel's alpha with one minus that alpha. Its Impl
 * builds a three-node transform graph: an alpha conversion, a pixel shader that inverts alpha, and
 * a second alpha conversion. The AlphaMode property decides whether the two conversions pass
 * pixels through unchanged or unpremultiply before the shader and premultiply after it. Impl
 * creates and connects the nodes in OnInitialize, sets the conversion modes in OnPrepareForRender
 * before each render, and frees all five node fields in Dispose.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

public sealed partial class InvertAlphaEffect
    : CustomEffect<InvertAlphaEffect.Props>
{
    public InvertAlphaEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Connects the given image to effect input 0 and stores the alpha mode, which defaults to
    /// premultiplied.
    /// </summary>
    public InvertAlphaEffect(IDeviceEffectFactory factory, IDeviceImage input, InvertAlphaAlphaMode alphaMode = InvertAlphaAlphaMode.Premultiplied)
        : this(factory)
    {
        Properties.Input.Set(input);
        Properties.AlphaMode.SetValue(alphaMode);
    }

    public sealed class Props : CustomEffectProperties
    {
        protected internal override string GetDisplayName() => "Invert Alpha";
        protected internal override string GetCategory() => EffectCategories.Transparency;
        protected internal override string GetAuthor() => "Northwind Graphics";
        protected internal override string GetDescription() => "Inverts the alpha channel of an image.";


        /// <summary>
        /// Default value spec for the alpha mode property.
        /// </summary>
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(InvertAlphaAlphaMode.Premultiplied);

        public EffectInputAccessor Input => CreateInputAccessor(0);
        /// <summary>
        /// Enum property at index 0; its default is set by alphaModeSpec.
        /// </summary>
        public EffectPropertyAccessor<InvertAlphaAlphaMode> AlphaMode => CreateEnumPropertyAccessor<InvertAlphaAlphaMode>(0, alphaModeSpec);

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }
    }

    internal sealed partial class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// Each conversion effect has its own transform node that wraps it in this effect's graph,
        /// and Impl keeps both so Dispose can free them.
        /// </summary>
        private ConvertAlphaEffect? convertInputAlphaEffect;
        private ITransformNode? convertInputAlphaTransform;

        private PixelShaderTransform<InvertAlphaShader>? invertAlphaTransform;

        private ConvertAlphaEffect? convertOutputAlphaEffect;
        private ITransformNode? convertOutputAlphaTransform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.convertInputAlphaEffect, disposing);
            DisposableUtil.Free(ref this.convertInputAlphaTransform, disposing);

            DisposableUtil.Free(ref this.invertAlphaTransform, disposing);

            DisposableUtil.Free(ref this.convertOutputAlphaEffect, disposing);
            DisposableUtil.Free(ref this.convertOutputAlphaTransform, disposing);

            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Initialization sets the property back to Premultiplied.
            Properties.AlphaMode.SetValue(InvertAlphaAlphaMode.Premultiplied);

            this.convertInputAlphaEffect = new(EffectContext);
            this.convertOutputAlphaEffect = new(EffectContext);

            this.convertInputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(this.convertInputAlphaEffect);

            this.invertAlphaTransform = new PixelShaderTransform<InvertAlphaShader>(EffectContext);

            this.convertOutputAlphaTransform = EffectContext.CreateTransformNodeFromEffect(this.convertOutputAlphaEffect);

            // Nodes are added to the graph before they are connected, and connections refer to
            // them.
            TransformGraph.AddNode(this.convertInputAlphaTransform);
            TransformGraph.AddNode(this.invertAlphaTransform);
            TransformGraph.AddNode(this.convertOutputAlphaTransform);

            // The graph is a straight chain: effect input 0, then input conversion, then shader,
            // then output conversion, which is the graph's output.
            TransformGraph.ConnectToEffectInput(0, this.convertInputAlphaTransform, 0);

            TransformGraph.ConnectNode(this.convertInputAlphaTransform, this.invertAlphaTransform, 0);
            TransformGraph.ConnectNode(this.invertAlphaTransform, this.convertOutputAlphaTransform, 0);

            TransformGraph.SetOutputNode(this.convertOutputAlphaTransform);

            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            var alphaMode = Properties.AlphaMode.GetValue();

            // Premultiplied example: pixel (0.2, 0.1, 0, 0.25) unpremultiplies to (0.8, 0.4, 0,
            // 0.25), the shader gives (0.8, 0.4, 0, 0.75), and the output conversion premultiplies
            // it to (0.6, 0.3, 0, 0.75).
            this.convertInputAlphaEffect!.Properties.Mode.SetValue(alphaMode == InvertAlphaAlphaMode.Straight
                ? ConvertAlphaMode.PassThrough
                : ConvertAlphaMode.PremultipliedAlphaToStraightAlpha);

            // In Straight mode both conversions pass through, so the shader inverts alpha on the
            // stored values without touching color.
            this.convertOutputAlphaEffect!.Properties.Mode.SetValue(alphaMode == InvertAlphaAlphaMode.Straight
                ? ConvertAlphaMode.PassThrough
                : ConvertAlphaMode.StraightAlphaToPremultipliedAlpha);

            base.OnPrepareForRender(changeType);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct InvertAlphaShader : IPixelShader<InvertAlphaShader>
        {
            static IPixelShaderTransformImpl IPixelShader<InvertAlphaShader>.CreateTransform(in InvertAlphaShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                // Color channels are kept and alpha is flipped: 0 becomes 1, 1 becomes 0, 0.25
                // becomes 0.75.
                return new Float4(input.RGB, 1f - input.A);
            }

            /// <summary>
            /// Unmanaged stdcall entry point that creates a Direct2D pixel shader effect for this
            /// shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectFromImpl(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<InvertAlphaShader>(effectImpl);
        }
    }
}
