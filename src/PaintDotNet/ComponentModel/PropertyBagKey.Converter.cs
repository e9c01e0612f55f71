#nullable enable

using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel
{
    /// <summary>
    /// Contains information about a property bag key.
    /// </summary>
    /// <typeparam name="TManaged">The type.</typeparam>
    /// <typeparam name="TNative">The native type to use with property bags.</typeparam>
    /// <typeparam name="TConverter">The converter to use.</typeparam>
    internal sealed class PropertyBagKey<TManaged, TNative, TConverter>
        : PropertyBagKey<TManaged>
        where TManaged : struct
        where TNative : unmanaged
        where TConverter : INativeStructConverter<TManaged, TNative>
    {
        /// <summary>
        /// Stored as the generic struct type, so calls bind to it without boxing the converter.
        /// </summary>
        private readonly TConverter converter;

        public PropertyBagKey(string name, TConverter converter)
            : base(name)
        {
            this.converter = converter;
        }

        public override object? ToNative(TManaged managedValue)
        {
            // Passed by in to avoid copying the managed struct.
            return this.converter.ToNative(in managedValue);
        }

        public override TManaged FromNative(object? nativeValue)
        {
            TNative native = (TNative)nativeValue!;
            return this.converter.FromNative(in native);
        }
    }
}
