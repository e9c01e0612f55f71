/*
 * Base class for encoder error handlers. Both hooks do nothing by default, so a subclass overrides
 * only the pass it needs.
 */
namespace PaintDotNet.Data
{
    internal abstract class WicEncoderErrorHandler
    {
        public WicEncoderErrorHandler()
        {
        }

        public virtual void OnPreviewError(WicEncoder encoder, WicEncoderErrorEventArgs e)
        {
        }

        public virtual void OnError(WicEncoder encoder, WicEncoderErrorEventArgs e)
        {
        }
    }
}
