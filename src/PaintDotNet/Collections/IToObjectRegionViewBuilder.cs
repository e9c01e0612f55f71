namespace PaintDotNet.Collections;

/// <summary>
/// A view that makes its own <see cref="IObjectRegionViewBuilder{T}"/>, instead of the chained
/// builder that <see cref="ObjectRegionViewExtensions.ToObjectRegionViewBuilder"/> layers on it.
/// </summary>
internal interface IToObjectRegionViewBuilder<T>
    where T : class
{
    IObjectRegionViewBuilder<T> ToObjectRegionViewBuilder();
}
