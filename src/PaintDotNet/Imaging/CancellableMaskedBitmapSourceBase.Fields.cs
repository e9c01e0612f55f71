namespace PaintDotNet.Imaging;

internal abstract partial class CancellableMaskedBitmapSourceBase<TContent, TMask>
{
    /// <summary>
    /// Set once by Cancel (from any thread) and read by the rendering threads.
    /// </summary>
    private bool isCancellationRequested;
}
