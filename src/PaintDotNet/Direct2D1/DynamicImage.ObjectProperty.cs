/*
 * Reference-typed counterpart of the value accessor: it pairs an Impl with a property definition
 * and routes reads and writes through the Impl's object calls, keyed by the property's name.
 */
namespace PaintDotNet.Direct2D1;

public abstract unsafe partial class DynamicImage
{
    public readonly partial struct ObjectPropertyAccessor<T>
        where T : class
    {
        internal ObjectPropertyAccessor(Impl impl, DynamicImageObjectProperty<T> property)
        {
            this.impl = impl;
            this.property = property;
        }

        public T GetValue()
        {
            return impl.GetValueObject<T>(property.Name);
        }

        public void SetValue(T value)
        {
            impl.SetValueObject(property.Name, value);
        }
    }
}
