/*
 * Offers try-style reads over any clipboard reader. If the availability probe says no, or the
 * fetch throws a non-critical exception, the caller gets null. Critical exceptions still
 * propagate. The probe runs first, so a reader that reports no data is never asked to fetch.
 */
using PaintDotNet.Diagnostics;
using System;

namespace PaintDotNet.Clipboard;

public static class ClipboardReaderExtensions
{
    public static object? TryGetData(this IClipboardReader reader)
    {
        Validate.IsNotNull(reader);

        if (!reader.IsDataMaybeAvailable())
        {
            return null;
        }

        try
        {
            return reader.MaybeGetData();
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            return null!;
        }
    }

    public static T? TryGetData<T>(this IClipboardReader<T> reader)
        where T : class
    {
        Validate.IsNotNull(reader);

        if (!reader.IsDataMaybeAvailable())
        {
            return null;
        }

        try
        {
            return reader.MaybeGetData();
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            return null;
        }
    }
}
