using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    partial class EffectTransform<TEffect>
    {
        // The effect's system property for its buffer precision (D2D1_PROPERTY_PRECISION).
        private const int PrecisionPropertyIndex = unchecked((int)0x80000007);

        /// <summary>
        /// With enableDefaultBufferPrecisionFixup, an effect whose precision is still Unknown (so it
        /// would take the context's default, which may be 8 bits per channel) is given the highest
        /// floating-point precision the effect context supports, so the intermediate it writes
        /// (e.g. straight-alpha pixels) loses nothing between the steps of the graph.
        /// </summary>
        public EffectTransform(TEffect effect, bool enableDefaultBufferPrecisionFixup, bool takeOwnershipOfEffect = true)
            : this(effect, takeOwnershipOfEffect)
        {
            if (enableDefaultBufferPrecisionFixup)
            {
                FixupDefaultBufferPrecision(effect);
            }
        }

        private static void FixupDefaultBufferPrecision(TEffect effect)
        {
            Span<byte> data = stackalloc byte[sizeof(uint)];
            effect.GetValue(PrecisionPropertyIndex, DeviceEffectPropertyType.Enum, data);
            if ((BufferPrecision)BitConverter.ToUInt32(data) != BufferPrecision.Unknown)
            {
                return;
            }

            using RefHandle<IDeviceEffectContext> effectContext = effect.EffectFactory.CastOrCreateRef<IDeviceEffectContext>();
            BufferPrecision precision;
            if (effectContext.Ref.IsBufferPrecisionSupported(BufferPrecision.Float32))
            {
                precision = BufferPrecision.Float32;
            }
            else if (effectContext.Ref.IsBufferPrecisionSupported(BufferPrecision.Float16))
            {
                precision = BufferPrecision.Float16;
            }
            else
            {
                return;
            }

            BitConverter.TryWriteBytes(data, (uint)precision);
            effect.SetValue(PrecisionPropertyIndex, DeviceEffectPropertyType.Enum, data);
        }
    }
}
