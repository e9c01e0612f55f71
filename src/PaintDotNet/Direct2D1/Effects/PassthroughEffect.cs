/*
 * Defines an effect that forwards its single input unchanged. When it is initialized it installs a
 * passthrough transform graph on input index 0, so the effect itself does no pixel work and acts
 * only as a node in the effect graph.
 */
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects;

public sealed class PassthroughEffect
    : CustomEffect<PassthroughEffect.Props>
{
    public PassthroughEffect(IDeviceEffectFactory factory) : base(factory)
    {
    }

    /// <summary>
    /// Along with the input, this constructor writes the cached flag to the Cached property, and
    /// that flag defaults to false.
    /// </summary>
    public PassthroughEffect(IDeviceEffectFactory factory, IDeviceImage input, bool cached = false)
        : base(factory)
    {
        this.Properties.Input.Set(input);
        this.Properties.Cached.SetValue(cached);
    }

    public sealed class Props : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Passthrough";
        }

        protected internal override string GetCategory()
        {
            // The effect is listed under the Source category, not Analysis.
            return EffectCategories.Source;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Does not modify the input, serving instead as a passthrough node.";
        }

        /// <summary>
        /// Input index 0 is the one that the passthrough graph forwards in OnInitialize.
        /// </summary>
        public EffectInputAccessor Input => CreateInputAccessor(0);
    }

    private sealed class Impl : CustomEffectImpl<Props>
    {
        public Impl()
        {
        }

        protected override void OnInitialize()
        {
            // The graph's output is input 0 as it is.
            this.TransformGraph.SetPassthroughGraph(0);
            base.OnInitialize();
        }
    }
}
