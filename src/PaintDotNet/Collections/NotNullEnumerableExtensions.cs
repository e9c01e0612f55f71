namespace PaintDotNet.Collections;

internal static class NotNullEnumerableExtensions
{
    /// <summary>The items that are not null, in their order.</summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T?> source)
        where T : class
    {
        ArgumentNullException.ThrowIfNull(source);
        return source.Where(static item => item is not null)!;
    }
}
