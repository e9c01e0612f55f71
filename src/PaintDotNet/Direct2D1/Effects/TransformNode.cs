/*
 * Abstract base for transform nodes that keeps its own reference to an effect context and releases
 * it on dispose; subclasses reach it through EffectContext and report how many inputs they take.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class TransformNode
        : RefTrackedObject
        , ITransformNode
    {
        private IEffectContext? effectContext;

        protected TransformNode(IEffectContext effectContext)
        {
            // The node holds its own reference to the context and releases it when disposed.
            this.effectContext = effectContext.CreateRef<IEffectContext>();
        }

        /// <summary>
        /// Number of inputs the node consumes; the draw transforms above fix it through their
        /// constructors.
        /// </summary>
        public abstract int InputCount { get; }

        protected override void Dispose(bool disposing)
        {
            // Releases only the reference taken in the constructor.
            DisposableUtil.Free(ref this.effectContext, disposing);
            base.Dispose(disposing);
        }

        protected IEffectContext? EffectContext => this.effectContext;
    }
}
