/*
 * Shares the single empty ObjectRegion<T> instance typed as a view.
 */
namespace PaintDotNet.Collections;

internal static class ObjectRegionView<T>
        where T : class
{
    public static IObjectRegionView<T> Empty => ObjectRegion<T>.Empty;
}
