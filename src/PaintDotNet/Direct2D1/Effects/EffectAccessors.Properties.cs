using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// The form that the Direct2DEffect wrappers call: their storage is an IProperties, which the
    /// accessor reaches through its IDeviceEffectProperties view.
    /// </summary>
    internal static partial class EffectPropertyAccessor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static EffectPropertyAccessor<T> Create<T>(int index, IProperties storage, EffectPropertyConverter<T> converter)
        {
            return Create(index, PropertiesAsDeviceEffectProperties.Create(storage), converter);
        }
    }

    public sealed partial class EffectInputAccessor
    {
        /// <summary>
        /// The form that the Direct2DEffect wrappers call: the effect is the storage itself, and no
        /// effect factory comes with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal EffectInputAccessor(int index, IProperties storage)
            : this(index, null!, PropertiesAsDeviceEffectProperties.Create(storage))
        {
        }
    }
}
