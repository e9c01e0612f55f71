/*
 * Custom effect that hosts the built-in edge detection effect inside its own transform graph and
 * picks, per render, which graph node becomes the output. The Props class holds the editable
 * values, with ranges and defaults. It takes its display name, author, category and description
 * from the native effect's registration. The Impl class builds two nodes fed by the same input.
 * OnInitialize seeds Props from the native effect's current values. OnPrepareForRender then copies
 * Props back to the native effect and selects the output, so edits to Props take effect at the
 * next render.
 */
using System.Diagnostics.CodeAnalysis;
using P = PaintDotNet.Direct2D1.EffectProperties.EdgeDetectionProperty;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe class EdgeDetectionEffectFixed
    : CustomEffect<EdgeDetectionEffectFixed.Props>
{
    public EdgeDetectionEffectFixed(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    public EdgeDetectionEffectFixed(
        IDeviceEffectFactory factory,
        IDeviceImage input,
        float strength = 0.5f,
        float blurRadius = 0.0f,
        EdgeDetectionMode mode = EdgeDetectionMode.Sobel,
        bool overlayEdges = false,
        AlphaMode alphaMode = AlphaMode.Premultiplied)
        : this(factory)
    {
        Properties.Input.Set(input, true);
        Properties.Strength.SetValue(in strength);
        Properties.BlurRadius.SetValue(in blurRadius);
        Properties.Mode.SetValue(in mode);
        Properties.OverlayEdges.SetValue(in overlayEdges);
        Properties.AlphaMode.SetValue(in alphaMode);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        /// <summary>
        /// Read once, when the Props type is first initialized, and shared by all instances. Item1
        /// to Item4 hold the display name, author, category and description, in the order
        /// GetMetadata returns them.
        /// </summary>
        private static readonly (string, string, string, string) metadata = GetMetadata();

        /// <summary>
        /// Strength is limited to the range 0 to 1, and blur radius, on the next line, to 0 to 10.
        /// The enum and boolean specs give only defaults.
        /// </summary>
        private static readonly EffectPropertyValueSpec strengthSpec = new(defaultValue: 0.5f, minValue: 0.0f, maxValue: 1.0f);
        private static readonly EffectPropertyValueSpec blurRadiusSpec = new(defaultValue: 0.0f, minValue: 0.0f, maxValue: 10.0f);
        private static readonly EffectPropertyValueSpec modeSpec = new(defaultValue: EdgeDetectionMode.Sobel);
        private static readonly EffectPropertyValueSpec overlayEdgesSpec = new(defaultValue: BooleanUtil.GetBoxed(false));
        private static readonly EffectPropertyValueSpec alphaModeSpec = new(defaultValue: global::PaintDotNet.Direct2D1.AlphaMode.Premultiplied);

        /// <summary>
        /// Looks up the native effect's registered properties through the shared Direct2D factory.
        /// The factory ticket and the property object are both released when the method returns.
        /// </summary>
        private static unsafe (string, string, string, string) GetMetadata()
        {
            using var factoryTicket = Direct2DFactory.Use();
            IDirect2DFactory factory = factoryTicket.Ref;
            using IDeviceEffectProperties effectProperties = factory.GetEffectProperties(in DeviceEffectIDs.EdgeDetection);

            return new(
                effectProperties.GetValueString(DeviceEffectProperty.DisplayName),
                effectProperties.GetValueString(DeviceEffectProperty.Author),
                effectProperties.GetValueString(DeviceEffectProperty.Category),
                effectProperties.GetValueString(DeviceEffectProperty.Description));
        }

        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return metadata.Item1;
        }

        protected internal override string GetAuthor()
        {
            return metadata.Item2;
        }

        protected internal override string GetCategory()
        {
            return metadata.Item3;
        }

        protected internal override string GetDescription()
        {
            return metadata.Item4;
        }

        public EffectInputAccessor Input => CreateInputAccessor(0);

        public EffectPropertyAccessor<float> Strength => CreateFloatPropertyAccessor(0, strengthSpec);

        public EffectPropertyAccessor<float> BlurRadius => CreateFloatPropertyAccessor(1, blurRadiusSpec);

        public EffectPropertyAccessor<EdgeDetectionMode> Mode => CreateEnumPropertyAccessor<EdgeDetectionMode>(2, modeSpec);

        public EffectPropertyAccessor<bool> OverlayEdges => CreateBooleanPropertyAccessor(3, overlayEdgesSpec);

        public EffectPropertyAccessor<AlphaMode> AlphaMode => CreateEnumPropertyAccessor<AlphaMode>(4, alphaModeSpec);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The four fields are null until OnInitialize runs. Dispose frees each one, so disposing
        /// before initialization is handled.
        /// </summary>
        private ColorMatrixEffect? colorMatrixEffect;
        private ITransformNode? colorMatrixTransform;
        private IDeviceEffect? edgeDetectionEffect;
        private ITransformNode? edgeDetectionTransform;

        public Impl() : base()
        {
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.colorMatrixEffect, disposing);
            DisposableUtil.Free(ref this.colorMatrixTransform, disposing);
            DisposableUtil.Free(ref this.edgeDetectionEffect, disposing);
            DisposableUtil.Free(ref this.edgeDetectionTransform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // The first node is a color matrix whose only nonzero entry is the alpha offset of 1.
            // Every input pixel therefore becomes (0, 0, 0, 1), which is opaque black. Straight
            // alpha mode keeps the color channels from being scaled by alpha.
            this.colorMatrixEffect = new ColorMatrixEffect(this.EffectContext);
            this.colorMatrixTransform = this.EffectContext.CreateTransformNodeFromEffect(this.colorMatrixEffect);

            TransformGraph.AddNode(this.colorMatrixTransform);
            TransformGraph.ConnectToEffectInput(0, this.colorMatrixTransform, 0);

            this.colorMatrixEffect.Properties.ColorMatrix.SetValue(new Matrix5x4Float(
                0.0f, 0.0f, 0.0f, 0.0f, // red    row
                0.0f, 0.0f, 0.0f, 0.0f, // green  row
                0.0f, 0.0f, 0.0f, 0.0f, // blue   row
                0.0f, 0.0f, 0.0f, 0.0f, // alpha  row
                0.0f, 0.0f, 0.0f, 1.0f  // offset row
            ));

            this.colorMatrixEffect.Properties.AlphaMode.SetValue(ColorMatrixAlphaMode.Straight);

            this.edgeDetectionEffect = this.EffectContext.CreateEffect(in DeviceEffectIDs.EdgeDetection);
            this.edgeDetectionTransform = this.EffectContext.CreateTransformNodeFromEffect(this.edgeDetectionEffect);

            TransformGraph.AddNode(this.edgeDetectionTransform);
            // Both nodes read effect input 0. Which one's result is shown depends only on the
            // output node chosen in OnPrepareForRender.
            TransformGraph.ConnectToEffectInput(0, this.edgeDetectionTransform, 0);

            // Copies the native effect's current values into Props. Without this, Props would keep
            // its own spec defaults instead of matching the wrapped effect.
            Props editableProps = this.Properties;
            IDeviceEffectProperties effectProps = this.edgeDetectionEffect;

            editableProps.Strength.SetValue(effectProps.GetValue<float>((int)P.Strength, DeviceEffectPropertyType.Float));
            editableProps.BlurRadius.SetValue(effectProps.GetValue<float>((int)P.BlurRadius, DeviceEffectPropertyType.Float));
            editableProps.Mode.SetValue(effectProps.GetValue<EdgeDetectionMode>((int)P.Mode, DeviceEffectPropertyType.Enum));
            editableProps.OverlayEdges.SetValue(effectProps.GetValueBoolean(P.OverlayEdges));
            editableProps.AlphaMode.SetValue(effectProps.GetValue<AlphaMode>((int)P.AlphaMode, DeviceEffectPropertyType.Enum));

            base.OnInitialize();
        }

        /// <summary>
        /// Runs before each render. The native effect always receives the latest Props values, even
        /// when its node is not the output.
        /// </summary>
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            Props editableProps = this.Properties;
            IDeviceEffectProperties effectProps = this.edgeDetectionEffect!;

            float strength = editableProps.Strength.GetValue();
            float blurRadius = editableProps.BlurRadius.GetValue();
            EdgeDetectionMode mode = editableProps.Mode.GetValue();
            bool overlayEdges = editableProps.OverlayEdges.GetValue();
            AlphaMode alphaMode = editableProps.AlphaMode.GetValue();

            effectProps.SetValue(P.Strength, DeviceEffectPropertyType.Float, in strength);
            effectProps.SetValue(P.BlurRadius, DeviceEffectPropertyType.Float, in blurRadius);
            effectProps.SetValue(P.Mode, DeviceEffectPropertyType.Enum, in mode);
            effectProps.SetValue(P.OverlayEdges, overlayEdges);
            effectProps.SetValue(P.AlphaMode, DeviceEffectPropertyType.Enum, in alphaMode);

            // Below a strength of 0.0001 the edge pass is skipped. With overlay on, the input
            // passes through unchanged; with overlay off, the output is the black color-matrix
            // image. For example, strength 0.00005 with overlay off gives solid black, while
            // strength 0.5 uses the edge detection node.
            if (strength < 0.0001f)
            {
                if (overlayEdges)
                {
                    TransformGraph.SetPassthroughGraph(0);
                }
                else
                {
                    TransformGraph.SetOutputNode(this.colorMatrixTransform!);
                }
            }
            else
            {
                TransformGraph.SetOutputNode(this.edgeDetectionTransform!);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
