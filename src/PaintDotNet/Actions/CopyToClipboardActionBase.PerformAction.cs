using System;
using PaintDotNet.Clipboard;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dialogs;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Actions
{
    internal abstract partial class CopyToClipboardActionBase
    {
        /// <summary>
        /// Puts the pixels of the source under the selection's integer bounds on the clipboard, as
        /// PNG (keeps alpha and the color profile) and as DIBv5 (for programs that read only that).
        /// Returns false, leaving the clipboard as it was, when there is nothing to copy; an error
        /// is shown to the user and also gives false.
        /// </summary>
        public bool PerformAction()
        {
            if (!QueryCanPerformAction())
            {
                return false;
            }

            try
            {
                using var wc = new WaitCursorChanger(docWorkspace);

                RectInt32 bounds = docWorkspace.Selection
                    .GetCachedClippingMaskSnappedByEpsilon()
                    .Bounds
                    .Int32Bound;

                using IIccBitmapSource<ColorBgra32> source = GetSource();
                using IBitmapSource<ColorBgra32> clipped = source.CreateClipper(bounds);
                using IIccBitmapSource<ColorBgra32> iccClipped = IccBitmapSource.Create(clipped, source.ColorContext);

                using IClipboardTransaction clipTx = PdnClipboard.Instance.Open(docWorkspace.Handle);

                // Whatever was there before is dropped, so every format on the clipboard holds
                // this copy.
                clipTx.Empty();
                new PngIccBitmapClipboardWriter(clipTx).AddData(iccClipped);
                new DibV5IccBitmapClipboardWriter(clipTx).AddData(iccClipped);
            }
            catch (Exception ex) when (!ExceptionUtil.IsCriticalNonOomException(ex))
            {
                ExceptionDialog.ShowErrorDialog(docWorkspace, ex);
                return false;
            }

            return true;
        }
    }
}
