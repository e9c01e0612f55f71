using PaintDotNet.Interop;

namespace PaintDotNet.ComponentModel;

internal abstract class PropertyBagKey
{
    /// <remarks>
    /// You should not use this type in your core code or be seen in public
    /// API surface. Treat it like an implementation detail.
    /// </remarks>
    internal static PropertyBagKey<TManaged> Create<TManaged, TNative>(string name)
        where TManaged : unmanaged
        where TNative : unmanaged
    {
        // The converter reinterprets TManaged as TNative, so both types must have a compatible
        // layout for the conversion to be meaningful.
        var converter = new ReinterpretStructConverter<TManaged, TNative>();
        return new PropertyBagKey<TManaged, TNative, ReinterpretStructConverter<TManaged, TNative>>(name, converter);
    }

    /// <remarks>
    /// You should not use this type in your core code or be seen in public
    /// API surface. Treat it like an implementation detail.
    /// </remarks>
    internal static PropertyBagKey<T> Create<T>(string name)
    {
        return new UnconvertedPropertyBagKey<T>(name);
    }

    public PropertyBagKey(string name)
    {
        // The name is the bag's lookup key. Null or whitespace-only names are rejected when the
        // key is constructed.
        this.Name = Diagnostics.Validate.IsNotNullOrWhiteSpace(name, nameof(name));
    }

    public string Name { get; }

    public abstract object ToNative(object managedValue);

    private sealed class UnconvertedPropertyBagKey<T>
        : PropertyBagKey<T>
    {
        public UnconvertedPropertyBagKey(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The value is stored as-is, boxed when T is a value type.
        /// </summary>
        public override object ToNative(T managedValue) => managedValue!;

        public override T FromNative(object nativeValue) => (T)nativeValue;
    }
}

internal abstract class PropertyBagKey<TManaged>
    : PropertyBagKey
{
    public PropertyBagKey(string name)
        : base(name)
    {
    }

    /// <summary>
    /// A value of the wrong type throws InvalidCastException here rather than being stored.
    /// </summary>
    public sealed override object ToNative(object managedValue) => ToNative((TManaged)managedValue);

    public abstract object ToNative(TManaged managedValue);

    public abstract TManaged FromNative(object nativeValue);
}

internal sealed class PropertyBagKey<TManaged, TNative, TConverter>
    : PropertyBagKey<TManaged>
    where TManaged : unmanaged
    where TNative : unmanaged
    where TConverter : INativeStructConverter<TManaged, TNative>
{
    private readonly TConverter converter;

    public PropertyBagKey(string name, TConverter converter)
        : base(name)
    {
        this.converter = converter;
    }

    public override object ToNative(TManaged managedValue)
    {
        // The value is passed by ref as a local copy, so the converter cannot change the caller's
        // value.
        return this.converter.ToNative(ref managedValue);
    }

    public override TManaged FromNative(object nativeValue)
    {
        TNative native = (TNative)nativeValue;
        return this.converter.FromNative(ref native);
    }
}
