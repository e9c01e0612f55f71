namespace PaintDotNet;

internal static class ExceptionExtensions
{
    /// <summary>
    /// Replaces the exception's message (for example to name the plugin it came from) before it is
    /// rethrown; see ExceptionUtil.SetMessage.
    /// </summary>
    public static void SetMessage(this Exception exception, string message)
    {
        ExceptionUtil.SetMessage(exception, message);
    }

    /// <summary>
    /// Whether any of the exceptions the aggregate holds, at any depth of nesting, is a
    /// TException.
    /// </summary>
    public static bool HasAny<TException>(this AggregateException exception)
        where TException : Exception
    {
        return exception.Flatten().InnerExceptions.Any(ex => ex is TException);
    }

    /// <summary>
    /// Whether the exception is a TException, or an aggregate whose exceptions (at any depth of
    /// nesting) are all TExceptions (a cancellation that reached every worker, say).
    /// </summary>
    public static bool IsOrIsOnly<TException>(this Exception exception)
        where TException : Exception
    {
        if (exception is TException)
        {
            return true;
        }

        if (exception is AggregateException aggregate)
        {
            var inner = aggregate.Flatten().InnerExceptions;
            return inner.Count > 0 && inner.All(ex => ex is TException);
        }

        return false;
    }
}
