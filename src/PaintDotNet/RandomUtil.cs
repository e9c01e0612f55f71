namespace PaintDotNet;

internal static class RandomUtil
{
    [ThreadStatic]
    private static Random? threadInstance;

    /// <summary>
    /// A generator of the calling thread's own (Random is not thread-safe).
    /// </summary>
    public static Random ThreadInstance => threadInstance ??= new Random();
}
