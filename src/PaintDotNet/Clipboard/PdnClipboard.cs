/*
 * Single shared clipboard entry point. Open creates a transaction for the given window, and
 * RetryUnlessCritical retries that creation.
 */
using PaintDotNet;
using System;

namespace PaintDotNet.Clipboard
{
    internal sealed class PdnClipboard
        : IClipboard
    {
        private PdnClipboard()
        {
        }

        public static IClipboard Instance { get; } = new PdnClipboard();

        public IClipboardTransaction Open(IntPtr window)
        {
            return Runtime.RetryManager.RetryUnlessCritical(
                () => ClipboardTransaction.Create(this, window),
                10,
                100);
        }
    }
}
