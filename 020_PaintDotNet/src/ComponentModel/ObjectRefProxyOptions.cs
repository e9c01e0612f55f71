using System;

namespace PaintDotNet.ComponentModel
{
    [Flags]
    public enum ObjectRefProxyOptions
    {
        Default = 0,
        DoNotCreateRef = 0x00000001,
        DisposeInnerRef = 0x00000002,
        /// <summary>
        /// Combined flag: take over an existing reference without adding one, and dispose it with
        /// the proxy.
        /// </summary>
        AssumeOwnership = DisposeInnerRef | DoNotCreateRef,
        ProhibitDispose = 0x00000004,
        IgnoreDispose = 0x00000008,
        // Older names of the same flags, as part 003's ComObjectRefProxyHelper uses them.
        Compatible = DoNotCreateRef,
        TransferOwnership = DisposeInnerRef,
        NotDisposable = ProhibitDispose,
        // The names that the colour contexts, bitmaps and animation transitions of parts 007 and 008 use.
        None = Default,
        CopyRef = Default,
        DisposeOwner = AssumeOwnership,
        // Part 007's Direct2DEffect: the proxy takes its own reference and disposes the inner one.
        KeepAliveAndDisposeInner = DisposeInnerRef
    }
}
