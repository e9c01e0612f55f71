namespace PaintDotNet.Collections;

/// <summary>
/// A view that knows how to flatten itself into an <see cref="ObjectRegion{T}"/> without blocking.
/// </summary>
internal interface IObjectRegionViewToFlattenedAsync<T>
    where T : class
{
    Task<ObjectRegion<T>> ToFlattenedAsync();
}
