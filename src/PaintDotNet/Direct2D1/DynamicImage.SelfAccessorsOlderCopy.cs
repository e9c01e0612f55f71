/*
 * Two readonly accessor structs pair a DynamicImage with one typed property descriptor, so callers
 * can read and write that property without passing its name. Each get or set forwards the
 * descriptor's Name to the image's name-keyed methods: GetValueObject and SetValueObject for
 * reference types, and GetValue and SetValue for unmanaged value types.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1;

public abstract partial class DynamicImage
    : RefTrackedObject
    , IDynamicImage
    , IFactoryProperty
{
    public readonly partial struct ObjectPropertyAccessor<T>
        where T : class
    {
        internal ObjectPropertyAccessor(DynamicImage self, DynamicImageObjectProperty<T> property)
        {
            this.self = self;
            this.property = property;
        }

        public T GetValue()
        {
            return this.self.GetValueObject<T>(this.property.Name);
        }

        public void SetValue(T value)
        {
            this.self.SetValueObject<T>(this.property.Name, value);
        }
    }

    public readonly partial struct ValuePropertyAccessor<T>
        where T : unmanaged
    {
        internal ValuePropertyAccessor(DynamicImage self, DynamicImageValueProperty<T> property)
        {
            this.self = self;
            this.property = property;
        }

        public T GetValue()
        {
            return this.self.GetValue<T>(this.property.Name);
        }

        /// <summary>
        /// The value arrives as a readonly reference and is forwarded with in, so this layer passes
        /// the struct by reference rather than by value.
        /// </summary>
        public void SetValue(in T value)
        {
            this.self.SetValue<T>(this.property.Name, in value);
        }
    }
}
