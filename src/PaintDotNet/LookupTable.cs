namespace PaintDotNet;

/// <summary>
/// Contains helpers for creating lookup tables.
/// </summary>
internal static class LookupTable
{
    /// <summary>
    /// Creates a lookup table.
    /// </summary>
    /// <typeparam name="T">The kind of element to store in the lookup table.</typeparam>
    /// <param name="start">The inclusive start of the table, eg, <c>byte.MinValue</c>.</param>
    /// <param name="length">The number of elements in the table; <c>start + length - 1</c> defines the final (and inclusive) table element index.</param>
    /// <param name="f">Creates the lookup table entry for the specified index.</param>
    /// <returns>The lookup table.</returns>
    public static T[] Create<T>(int start, int length, Func<int, T> f)
    {
        // Entry i-start holds f(i), so a table built with start 10 and length 3 stores f(10),
        // f(11), f(12) at slots 0 to 2.
        T[] lookupTable = new T[length];

        // The bound start + length is computed as an int and can overflow when start is near
        // int.MaxValue.
        for (int i = start; i < start + length; ++i)
        {
            T value = f(i);
            lookupTable[i - start] = value;
        }

        return lookupTable;
    }

    /// <summary>
    /// Creates a lookup table.
    /// </summary>
    /// <typeparam name="T">The kind of element to store in the lookup table.</typeparam>
    /// <param name="span">The span in which to create the lookup table. This becomes "index 0" of the table.</param>
    /// <param name="f">Creates the lookup table entry for the specified index.</param>
    public static void Fill<T>(Span<T> span, Func<int, T> f) where T : unmanaged
    {
        for (int i = 0; i < span.Length; ++i)
        {
            // Unlike Create, indices always begin at zero here, so f receives the span index
            // rather than an offset value.
            span[i] = f(i);
        }
    }
}
