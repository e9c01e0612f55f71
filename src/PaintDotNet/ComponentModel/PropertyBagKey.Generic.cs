#nullable enable

using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Contains information about a property bag key.
    /// </summary>
    /// <typeparam name="TManaged">The type.</typeparam>
    public abstract class PropertyBagKey<TManaged>
        : PropertyBagKey
    {
        /// <summary>
        /// Converts the specified managed value into an object of native type that can be
        /// set on an <see cref="IPropertyBag2"/>.
        /// </summary>
        /// <param name="managedValue">The managed value.</param>
        /// <returns>The new native value.</returns>
        public abstract object? ToNative(TManaged managedValue);

        /// <summary>
        /// Converts a native value read from an <see cref="IPropertyBag2"/> back into the managed
        /// value.
        /// </summary>
        public abstract TManaged FromNative(object? nativeValue);

        internal PropertyBagKey(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Bridges the untyped ToNative to the typed one. A value of the wrong type throws
        /// InvalidCastException, and null with a value-type TManaged throws on unboxing.
        /// </summary>
        public override object? ToNative(object? managedValue) => ToNative((TManaged)managedValue!);
    }
}
