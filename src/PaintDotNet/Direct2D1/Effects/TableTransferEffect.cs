/*
 * Exposes a table transfer effect with one input, plus a float lookup table and a disable flag for
 * each of red, green, blue and alpha at alternating indices 0 to 7, and a clamp flag at index 8.
 */
using System.Collections.Generic;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed class TableTransferEffect : Direct2DEffect<TableTransferEffect.Props>
    {
        public TableTransferEffect(IEffectFactory factory)
            : base(factory)
        {
        }

        public sealed class Props
            : Direct2DEffectProperties
        {
            internal override EffectID EffectID => EffectIDs.TableTransfer;

            public EffectInputAccessor Input => CreateInputAccessor(0);

            /// <summary>
            /// Tables are float lists stored as raw blobs, so a table of n entries occupies 4n
            /// bytes and reads back as an array of n floats.
            /// </summary>
            public EffectPropertyAccessor<IReadOnlyList<float>> RedTable => CreatePropertyAccessor(0, ReadOnlyListAsBlobPropertyConverter<float>.Instance);

            public EffectPropertyAccessor<bool> RedDisable => CreatePropertyAccessor(1, BooleanPropertyConverter.Instance);

            public EffectPropertyAccessor<IReadOnlyList<float>> GreenTable => CreatePropertyAccessor(2, ReadOnlyListAsBlobPropertyConverter<float>.Instance);

            public EffectPropertyAccessor<bool> GreenDisable => CreatePropertyAccessor(3, BooleanPropertyConverter.Instance);

            public EffectPropertyAccessor<IReadOnlyList<float>> BlueTable => CreatePropertyAccessor(4, ReadOnlyListAsBlobPropertyConverter<float>.Instance);

            public EffectPropertyAccessor<bool> BlueDisable => CreatePropertyAccessor(5, BooleanPropertyConverter.Instance);

            public EffectPropertyAccessor<IReadOnlyList<float>> AlphaTable => CreatePropertyAccessor(6, ReadOnlyListAsBlobPropertyConverter<float>.Instance);

            public EffectPropertyAccessor<bool> AlphaDisable => CreatePropertyAccessor(7, BooleanPropertyConverter.Instance);

            /// <summary>
            /// The clamp flag follows the four table and flag pairs, so it sits at index 8.
            /// </summary>
            public EffectPropertyAccessor<bool> ClampOutput => CreatePropertyAccessor(8, BooleanPropertyConverter.Instance);
        }
    }
}
