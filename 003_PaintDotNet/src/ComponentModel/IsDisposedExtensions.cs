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
}
