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
}
