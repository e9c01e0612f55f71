namespace PaintDotNet.Direct2D1;

/// <summary>
/// A property that holds an object reference; its default is always null.
/// </summary>
internal interface IDynamicImageObjectPropertyInfo
    : IDynamicImagePropertyInfo
{
    DynamicImagePropertyOptions Options { get; }

    object? DefaultValue { get; }

    DynamicImageObjectPropertyChangedCallback? PropertyChangedCallback { get; }
}

internal interface IDynamicImageObjectPropertyInfo<T>
    : IDynamicImageObjectPropertyInfo
    where T : class
{
    new T? DefaultValue { get; }

    new DynamicImageObjectPropertyChangedCallback<T>? PropertyChangedCallback { get; }
}
