using System;
using System.Collections.Generic;

namespace PaintDotNet;

internal static partial class RentedArray
{
    /// <summary>
    /// The last fallback of Create: a sequence whose length is not known ahead. The rented array
    /// doubles as the items are enumerated, then shrinks to their count.
    /// </summary>
    private static RentedArray<T> CreateImpl<T>(IEnumerable<T> items, bool zeroFill)
    {
        var rv = new RentedArray<T>(0, zeroFill);

        try
        {
            int count = 0;
            foreach (T item in items)
            {
                if (count == rv.Length)
                {
                    rv.Resize(Math.Max(4, count * 2), zeroFill);
                }

                rv.Span[count] = item;
                ++count;
            }

            rv.Resize(count, zeroFill);
            return rv;
        }
        catch
        {
            rv.Dispose();
            throw;
        }
    }
}
