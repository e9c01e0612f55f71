/*
 * Base for graph nodes tied to an effect context. The constructor stores the context obtained
 * through CreateRef, subclasses reach it through EffectContext and report their own InputCount,
 * and Dispose frees the context.
 */
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    internal abstract class TransformNode
        : Direct2DFactoryStaplee,
          ITransformNode
    {
        private IDeviceEffectContext? effectContext;

        protected TransformNode(IDeviceEffectContext effectContext)
        {
            this.effectContext = effectContext.CreateRef<IDeviceEffectContext>();
        }

        public abstract int InputCount { get; }

        protected IDeviceEffectContext EffectContext => effectContext!;

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref effectContext, disposing);

            base.Dispose(disposing);
        }
    }
}
