/*
 * Defines a custom Direct2D effect with one input, a mask, and one property, a premultiplied float
 * color. Each time it is prepared for rendering, it rebuilds a graph of a single
 * AlphaMaskedFloodTransform fed by that input and copies the current color onto the transform.
 */
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Direct2D1;
using PaintDotNet.Imaging;
using PaintDotNet.Direct2D1.Shaders;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class AlphaMaskedFloodEffect
        : CustomEffect<AlphaMaskedFloodEffect.Props, AlphaMaskedFloodEffect.Impl>
    {
        public AlphaMaskedFloodEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : CustomEffectProperties
        {
            /// <summary>
            /// Property index 0, stored in the effect as a four-float vector through the converter.
            /// </summary>
            public EffectPropertyAccessor<ColorPrgba128Float> Color =>
                this.CreatePropertyAccessor<ColorPrgba128Float>(
                    0,
                    ColorPrgba128FloatAsVector4FloatPropertyConverter.Instance);

            public EffectInputAccessor Mask =>
                this.CreateInputAccessor(0);
        }

        public sealed class Impl
            : CustomEffectImpl<AlphaMaskedFloodEffect.Props>
        {
            private AlphaMaskedFloodTransform? transform;

            protected override void Dispose(bool disposing)
            {
                DisposableUtil.Free(ref this.transform, disposing);
                base.Dispose(disposing);
            }

            protected override void OnInitialize()
            {
                // Created here so that OnPrepareForRender, which runs later, can rely on the field
                // being set.
                this.transform = new AlphaMaskedFloodTransform(this.EffectContext);

                base.OnInitialize();
            }

            protected override void OnPrepareForRender(ChangeType changeType)
            {
                // Clearing first lets each preparation add the same node again without duplicating
                // it.
                TransformGraph.Clear();

                TransformGraph.AddNode(this.transform!);

                TransformGraph.ConnectToEffectInput(
                    0,
                    this.transform!,
                    0);

                TransformGraph.SetOutputNode(this.transform!);

                // Copied on each preparation so a changed Color property reaches the transform
                // before drawing.
                this.transform!.Color = this.Properties.Color.GetValue();

                base.OnPrepareForRender(changeType);
            }
        }
    }
}
