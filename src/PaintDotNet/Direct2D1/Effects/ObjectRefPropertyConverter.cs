/*
 * Reads and writes effect properties that hold object references rather than plain values. Both
 * calls go through the storage's reference-typed get and set, passing the converter's property
 * type. The shared instance uses ReferenceObject.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Effects
{
    internal class ObjectRefPropertyConverter<T>
        : EffectPropertyConverter<T>
        where T : class, IObjectRef
    {
        /// <summary>
        /// Returns the instance field declared further down, which is set up once per closed type
        /// T.
        /// </summary>
        public static EffectPropertyConverter<T> Instance => instance;

        /// <summary>
        /// Sealed so that derived converters cannot change how values move and can only choose the
        /// property type.
        /// </summary>
        public sealed override T GetValue(IDeviceEffectProperties storage, int index)
            => storage.GetValueRef<T>(index, PropertyType);

        public sealed override void SetValue(IDeviceEffectProperties storage, int index, in T value)
            => storage.SetValueRef(index, PropertyType, value);

        private static readonly ObjectRefPropertyConverter<T> instance = new ObjectRefPropertyConverter<T>();
        private ObjectRefPropertyConverter()
            : this(DeviceEffectPropertyType.ReferenceObject)
        {
        }

        /// <summary>
        /// Lets derived converters in this assembly supply a property type other than
        /// ReferenceObject.
        /// </summary>
        private protected ObjectRefPropertyConverter(DeviceEffectPropertyType propertyType)
            : base(propertyType)
        {
        }
    }
}
