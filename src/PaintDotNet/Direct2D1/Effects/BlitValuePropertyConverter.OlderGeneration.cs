/*
 * Base for converters whose value is an unmanaged type. The value goes straight through the
 * storage's generic GetValue and SetValue, tagged with the PropertyType that the subclass passes
 * to this constructor.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    internal abstract class BlitValuePropertyConverter<T>
        : EffectPropertyConverter<T>
        where T : unmanaged
    {
        private protected BlitValuePropertyConverter(PropertyType propertyType)
            : base(propertyType)
        {
        }

        /// <summary>
        /// Sealed, so subclasses choose only the property type and cannot change how the value
        /// moves.
        /// </summary>
        public sealed override T GetValue(IProperties storage, int index) => storage.GetValue<T>(index, PropertyType);

        public sealed override void SetValue(IProperties storage, int index, T value) => storage.SetValue<T>(index, PropertyType, value);
    }
}
