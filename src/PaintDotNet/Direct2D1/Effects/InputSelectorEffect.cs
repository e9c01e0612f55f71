/*
 * Outputs one of a variable number of input images, chosen by a zero-based index property, as a
 * custom Direct2D effect. The property class declares between zero and int.MaxValue inputs and an
 * Index defaulting to 0. Before each render, the implementation reads the current input count and
 * index and rebuilds the transform graph. It uses a passthrough of the chosen input, or an empty
 * image when the index names no input.
 */
using System;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Direct2D1.Effects;

public sealed class InputSelectorEffect
    : CustomEffect<InputSelectorEffect.Props>
{
    public InputSelectorEffect(IDeviceEffectFactory factory)
        : base(factory)
    {
    }

    /// <summary>
    /// Rejects any index outside zero to inputs.Length minus one up front, so an empty span always
    /// throws here; changes made later to the inputs or the index are handled at render time
    /// instead.
    /// </summary>
    public InputSelectorEffect(
        IDeviceEffectFactory factory,
        ReadOnlySpan<IDeviceImage> inputs,
        int index)
        : this(factory)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(index);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual(index, inputs.Length);

        this.Properties.Inputs.Set(inputs, true);
        this.Properties.Index.SetValue(ref index);
    }

    public sealed class Props
        : CustomEffectProperties
    {
        protected override CustomEffectImpl CreateImpl()
        {
            return new Impl();
        }

        protected internal override string GetDisplayName()
        {
            return "Input Selector";
        }

        protected internal override string GetCategory()
        {
            return EffectCategories.Source;
        }

        protected internal override string GetAuthor()
        {
            return "Paint.NET";
        }

        protected internal override string GetDescription()
        {
            return "Select from a variable number of inputs to be used as the output.";
        }

        protected override int? GetMinInputs()
        {
            return 0;
        }

        protected override int? GetMaxInputs()
        {
            return int.MaxValue;
        }

        public InputSelectorEffectInputListAccessor Inputs => new(this.Factory, this.Storage);

        public EffectPropertyAccessor<int> Index => this.CreateInt32PropertyAccessor(0, indexSpec);

        private static readonly EffectPropertyValueSpec indexSpec = new(Int32Util.GetBoxed(0), null, null);
    }

    private sealed class Impl
        : CustomEffectImpl<Props>
    {
        protected override void OnPrepareForRender(ChangeType changeType)
        {
            int inputCount = this.TransformGraph.InputCount;
            int index = this.Properties.Index.GetValue();

            // Out-of-range cases render empty instead of throwing, because the inputs and Index
            // can be changed independently after construction. For example, with 3 inputs, index 3
            // gives an empty image while index 1 passes input 1 through.
            if (inputCount == 0 || index < 0 || index >= inputCount)
            {
                using EmptyEffect emptyEffect = new(this.EffectContext);
                ITransformNode emptyNode = this.EffectContext.CreateTransformNodeFromEffect(emptyEffect);
                this.TransformGraph.SetSingleTransformNode(emptyNode);
            }
            else
            {
                this.TransformGraph.SetPassthroughGraph(index);
            }

            base.OnPrepareForRender(changeType);
        }
    }
}
