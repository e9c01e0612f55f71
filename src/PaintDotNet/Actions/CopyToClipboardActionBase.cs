/*
 * Holds the workspace and the enable test shared by the clipboard copy actions, while each
 * subclass supplies the pixels to copy through GetSource.
 */
using PaintDotNet.Clipboard;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.IO;
using PaintDotNet.Rendering;

namespace PaintDotNet.Actions
{
    internal abstract partial class CopyToClipboardActionBase
    {
        private readonly DocumentWorkspace docWorkspace;

        protected abstract IIccBitmapSource<ColorBgra32> GetSource();

        public CopyToClipboardActionBase(DocumentWorkspace docWorkspace)
        {
            this.docWorkspace = docWorkspace;
        }

        protected DocumentWorkspace DocumentWorkspace => docWorkspace;

        protected virtual bool QueryCanPerformAction()
        {
            // The selection's clipping mask, snapped by a small epsilon, decides whether there is
            // anything to copy.
            var geo = docWorkspace.Selection.GetCachedClippingMaskSnappedByEpsilon();

            if (geo.IsEmpty)
            {
                return false;
            }

            var geoBounds = geo.Bounds;
            if (!geoBounds.HasArea)
            {
                return false;
            }

            // Even when the real-valued bounds have area, their integer bounds must also have
            // area, or the action is unavailable.
            var geoInt32Bounds = geoBounds.Int32Bound;
            return geoInt32Bounds.HasArea;
        }
    }
}
