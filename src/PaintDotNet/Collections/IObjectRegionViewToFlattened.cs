namespace PaintDotNet.Collections;

/// <summary>
/// A view that knows how to flatten itself into an <see cref="ObjectRegion{T}"/> (for example one
/// that is already flat, or one that is being flattened in the background).
/// </summary>
internal interface IObjectRegionViewToFlattened<T>
    where T : class
{
    ObjectRegion<T> ToFlattened();
}
