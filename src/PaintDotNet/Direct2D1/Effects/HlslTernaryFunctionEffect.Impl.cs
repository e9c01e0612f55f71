/*
 * Supplies the effect's rendering logic as a single-node transform graph. OnInitialize sets every
 * property to a default: Clamp, all three arguments from inputs, and zero vectors.
 * OnPrepareForRender reads the function, the three parameter kinds and the three vector values. It
 * rebuilds the transform only when the function or a parameter kind changed, but pushes the values
 * and sets the output node on every call. Impl owns the transform and frees it on Dispose.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTernaryFunctionEffect
{
    private sealed class Impl : CustomEffectImpl<Props>
    {
        /// <summary>
        /// The function the current transform was built for. Parameter kinds need no cache here
        /// because the transform exposes them.
        /// </summary>
        private HlslTernaryFunction function;
        private IHlslTernaryTransform? transform;

        public Impl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the cached transform, if any, before the base class tears down.
            DisposableUtil.Free(ref transform, disposing);
            base.Dispose(disposing);
        }

        protected override void OnInitialize()
        {
            // Defaults give Clamp over three image inputs, so an effect made with only a factory
            // still has a complete configuration.
            Properties.Function.SetValue(HlslTernaryFunction.Clamp);
            Properties.Parameter1.SetValue(HlslEffectParameter.Input);
            Properties.Parameter2.SetValue(HlslEffectParameter.Input);
            Properties.Parameter3.SetValue(HlslEffectParameter.Input);
            Properties.Value1.SetValue(Vector4Float.Zero);
            Properties.Value2.SetValue(Vector4Float.Zero);
            Properties.Value3.SetValue(Vector4Float.Zero);
            base.OnInitialize();
        }

        protected override void OnPrepareForRender(ChangeType changeType)
        {
            HlslTernaryFunction func = Properties.Function.GetValue();

            HlslEffectParameter parameter1 = Properties.Parameter1.GetValue();
            HlslEffectParameter parameter2 = Properties.Parameter2.GetValue();
            HlslEffectParameter parameter3 = Properties.Parameter3.GetValue();

            Vector4Float value1 = Properties.Value1.GetValue();
            Vector4Float value2 = Properties.Value2.GetValue();
            Vector4Float value3 = Properties.Value3.GetValue();

            // A transform is built for a fixed function and fixed parameter kinds, so a change to
            // any of them forces a rebuild. A null transform covers the first prepare, where the
            // default-initialized function field would otherwise be compared.
            if (transform is null || func != function || parameter1 != transform.Parameter1 || parameter2 != transform.Parameter2 || parameter3 != transform.Parameter3)
            {
                // The old transform is freed before its replacement is created, so only one is
                // held at a time.
                DisposableUtil.Free(ref transform);
                transform = HlslTernaryFunctionTransform.Create(
                    EffectContext,
                    func,
                    parameter1,
                    parameter2,
                    parameter3);

                // Clearing first leaves the graph with exactly the new node and drops the freed
                // one.
                TransformGraph.Clear();
                TransformGraph.AddNode(transform);

                // Recorded only after a successful rebuild, so the next comparison matches the
                // transform actually in use.
                function = func;
            }

            // Runs on every prepare, even without a rebuild, so changing only Value1 to Value3
            // takes effect without recreating the transform. The indices 0, 1 and 2 match the
            // input indices used by Input1 to Input3 in Props.
            transform.SetParameters(
                TransformGraph,
                parameter1, null, 0, value1,
                parameter2, null, 1, value2,
                parameter3, null, 2, value3);

            TransformGraph.SetOutputNode(transform);

            base.OnPrepareForRender(changeType);
        }
    }
}
