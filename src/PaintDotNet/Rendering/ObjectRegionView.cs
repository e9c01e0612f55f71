/*
 * Exposes the shared empty ObjectRegion through the IObjectRegionView interface.
 */
namespace PaintDotNet.Rendering;

internal static class ObjectRegionView<T>
    where T : class
{
    public static IObjectRegionView<T> Empty => ObjectRegion<T>.Empty;
}
