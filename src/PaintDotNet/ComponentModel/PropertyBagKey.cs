#nullable enable

using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Contains information about a property bag key.
    /// </summary>
    public abstract class PropertyBagKey
    {
        /// <summary>
        /// Gets the name of the key.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Converts the specified managed value into an object of native type that can be
        /// set on an <see cref="IPropertyBag2"/>.
        /// </summary>
        /// <param name="managedValue">The managed value.</param>
        /// <returns>The new native value.</returns>
        public abstract object? ToNative(object? managedValue);

        /// <summary>
        /// Key whose value is stored unchanged.
        /// </summary>
        internal static PropertyBagKey<T> Create<T>(string name) => new UnconvertedPropertyBagKey<T>(name);

        /// <summary>
        /// Key whose managed struct is reinterpreted as TNative when written.
        /// </summary>
        internal static PropertyBagKey<TManaged> Create<TManaged, TNative>(string name)
            where TManaged : unmanaged
            where TNative : unmanaged
        {
            var converter = new ReinterpretStructConverter<TManaged, TNative>();
            return new PropertyBagKey<TManaged, TNative, ReinterpretStructConverter<TManaged, TNative>>(name, converter);
        }

        /// <summary>
        /// Key that uses a custom struct converter. The default value suits converters that have no
        /// state.
        /// </summary>
        internal static PropertyBagKey<TManaged> Create<TManaged, TNative, TConverter>(string name, TConverter converter = default)
            where TManaged : unmanaged
            where TNative : unmanaged
            where TConverter : struct, INativeStructConverter<TManaged, TNative>
        {
            return new PropertyBagKey<TManaged, TNative, TConverter>(name, converter);
        }

        /// <summary>
        /// Private protected, so only the key types in this assembly can derive. Names that are
        /// null, empty or whitespace are rejected.
        /// </summary>
        private protected PropertyBagKey(string name)
        {
            this.Name = Validate.IsNotNullOrWhiteSpace(name, nameof(name));
        }

        /// <summary>
        /// An internal implementation of <see cref="PropertyBagKey"/>.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <remarks>
        /// This converter doesn't do any actual conversion; it returns the original value as-is.
        /// </remarks>
        private sealed class UnconvertedPropertyBagKey<T> : PropertyBagKey<T>
        {
            public UnconvertedPropertyBagKey(string name)
                : base(name)
            {
            }

            public override object? ToNative(T managedValue) => managedValue;

            public override T FromNative(object? nativeValue) => (T)nativeValue!;
        }
    }
}
