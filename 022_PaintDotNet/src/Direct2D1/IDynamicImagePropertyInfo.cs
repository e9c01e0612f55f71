using System;

namespace PaintDotNet.Direct2D1
{
    /// <summary>
    /// Describes a property registered for a dynamic image type: its owner, name, kind and the type
    /// of its value. Made by <see cref="DynamicImagePropertyRegistrar"/>.
    /// </summary>
    public interface IDynamicImagePropertyInfo
    {
        /// <summary>
        /// The dynamic image type that registered the property.
        /// </summary>
        Type OwnerType { get; }

        /// <summary>
        /// The name, unique (ignoring case) among the properties of the owner type.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Whether the value is stored as bytes (<see cref="DynamicImagePropertyType.Value"/>) or as
        /// an object reference (<see cref="DynamicImagePropertyType.Object"/>).
        /// </summary>
        DynamicImagePropertyType PropertyType { get; }

        Type ValueType { get; }

        internal DynamicImagePropertyOptions Options { get; }
    }

    /// <summary>
    /// A property whose value is an unmanaged value, stored as its bytes.
    /// </summary>
    public interface IDynamicImageValuePropertyInfo
        : IDynamicImagePropertyInfo
    {
        /// <summary>
        /// The size of the value in bytes.
        /// </summary>
        int ValueSize { get; }

        ReadOnlySpan<byte> DefaultValue { get; }

        /// <summary>
        /// The bytes of the least allowed value, or empty when there is no lower bound.
        /// </summary>
        ReadOnlySpan<byte> MinValue { get; }

        /// <summary>
        /// The bytes of the greatest allowed value, or empty when there is no upper bound.
        /// </summary>
        ReadOnlySpan<byte> MaxValue { get; }

        internal DynamicImageValuePropertyChangedCallback? PropertyChangedCallback { get; }
    }

    /// <summary>
    /// A value property with the value's type.
    /// </summary>
    public interface IDynamicImageValuePropertyInfo<T>
        : IDynamicImageValuePropertyInfo
        where T : unmanaged
    {
        new T DefaultValue { get; }

        new T? MinValue { get; }

        new T? MaxValue { get; }

        internal new DynamicImageValuePropertyChangedCallback<T>? PropertyChangedCallback { get; }
    }

    /// <summary>
    /// A property whose value is an object reference.
    /// </summary>
    public interface IDynamicImageObjectPropertyInfo
        : IDynamicImagePropertyInfo
    {
        object? DefaultValue { get; }

        internal DynamicImageObjectPropertyChangedCallback? PropertyChangedCallback { get; }
    }

    /// <summary>
    /// An object property with the object's type.
    /// </summary>
    public interface IDynamicImageObjectPropertyInfo<T>
        : IDynamicImageObjectPropertyInfo
        where T : class
    {
        new T? DefaultValue { get; }

        internal new DynamicImageObjectPropertyChangedCallback<T>? PropertyChangedCallback { get; }
    }
}
