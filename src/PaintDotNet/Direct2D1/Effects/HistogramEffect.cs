/*
 * Describes the histogram effect. Callers set the bin count and the channel to measure, then read
 * the computed bins back as a read-only list of floats. System.Collections.Generic is imported for
 * IReadOnlyList.
 */
using System.Collections.Generic;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed class HistogramEffect
    : Direct2DEffect<HistogramEffect.Props>
{
    public HistogramEffect(IEffectFactory factory) 
        : base(factory)
    {
    }

    public sealed class Props
        : Direct2DEffectProperties
    {
        internal override EffectID EffectID => EffectIDs.Histogram;
        public EffectInputAccessor Input => CreateInputAccessor(0);

        /// <summary>
        /// Callers see an int, but the value is stored under PropertyType.UInt32 through
        /// Int32AsUInt32PropertyConverter.
        /// </summary>
        public EffectPropertyAccessor<int> NumBins => CreatePropertyAccessor<int>(
            0,
            Int32AsUInt32PropertyConverter.Instance);

        public EffectPropertyAccessor<ChannelSelector> ChannelSelect => CreateEnumPropertyAccessor<ChannelSelector>(
            1);

        /// <summary>
        /// Index 2 holds the output; it is converted through a blob converter into
        /// IReadOnlyList&lt;float&gt;.
        /// </summary>
        public EffectPropertyAccessor<IReadOnlyList<float>> HistogramOutput => CreatePropertyAccessor<IReadOnlyList<float>>(
            2,
            ReadOnlyListAsBlobPropertyConverter<float>.Instance);
    }
}
