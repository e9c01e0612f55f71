namespace PaintDotNet.ComponentModel;

/// <summary>
/// The disposal check of every <see cref="IIsDisposed"/>. The generated proxies call it by its
/// class name (IsDisposedExtensions.VerifyNotDisposed(objectRef)), other code as an extension.
/// </summary>
internal static class IsDisposedExtensions
{
    /// <summary>
    /// Throws <see cref="ObjectDisposedException"/> when the object is disposed.
    /// </summary>
    public static void VerifyNotDisposed(this IIsDisposed objectRef)
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        if (objectRef.IsDisposed)
        {
            ExceptionUtil.ThrowObjectDisposedException(objectRef);
        }
    }

    /// <summary>
    /// The same check with the object's type named, as the file types' generated proxies call it
    /// (IsDisposedExtensions.VerifyNotDisposed&lt;IFileTypeBitmapLayer&lt;TPixel&gt;&gt;(objectRef)).
    /// </summary>
    public static void VerifyNotDisposed<T>(T objectRef)
        where T : IIsDisposed
    {
        VerifyNotDisposed((IIsDisposed)objectRef);
    }
}
