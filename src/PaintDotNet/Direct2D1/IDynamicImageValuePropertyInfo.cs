namespace PaintDotNet.Direct2D1;

/// <summary>
/// A property that holds an unmanaged value. The storage keeps all such values of an image side by
/// side as bytes, so this untyped view gives the value's size and its default and bounds as bytes
/// (an empty span where a bound is not set).
/// </summary>
internal interface IDynamicImageValuePropertyInfo
    : IDynamicImagePropertyInfo
{
    DynamicImagePropertyOptions Options { get; }

    int ValueSize { get; }

    ReadOnlySpan<byte> DefaultValue { get; }

    ReadOnlySpan<byte> MinValue { get; }

    ReadOnlySpan<byte> MaxValue { get; }

    DynamicImageValuePropertyChangedCallback? PropertyChangedCallback { get; }
}

internal interface IDynamicImageValuePropertyInfo<T>
    : IDynamicImageValuePropertyInfo
    where T : unmanaged
{
    new T DefaultValue { get; }

    new T? MinValue { get; }

    new T? MaxValue { get; }

    new DynamicImageValuePropertyChangedCallback<T>? PropertyChangedCallback { get; }
}
