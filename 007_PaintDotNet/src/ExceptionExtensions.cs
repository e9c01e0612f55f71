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
}
