using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Base for encode-error handlers; both hooks default to no-ops, so a handler overrides only the
/// phase it needs.
/// </summary>
internal abstract class WicEncoderErrorHandler
{
    public virtual void OnPreviewError(WicEncoder encoder, WicEncoderErrorEventArgs e)
    {
        // Do nothing, allow derived classes to override this
    }

    public virtual void OnError(WicEncoder encoder, WicEncoderErrorEventArgs e)
    {
        // Do nothing, allow derived classes to override this
    }
}
