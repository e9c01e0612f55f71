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
        // Older names of the same flags, as ComObjectRefProxyHelper uses them.
        Compatible = DoNotCreateRef,
        TransferOwnership = DisposeInnerRef,
        NotDisposable = ProhibitDispose,
        // The names that the colour contexts, bitmaps and animation transitions use.
        None = Default,
        CopyRef = Default,
        DisposeOwner = AssumeOwnership,
        // The names that ColorProfiles uses for its protected refs: the proxy takes a
        // reference of its own and leaves the one handed in to the caller (the default), and
        // (a flag of its own) marks a proxy whose refs stand for the inner object.
        DoNotTakeOwnership = Default,
        TransformRef = 0x00000010,
        // Direct2DEffect's name: the proxy takes its own reference and disposes the inner one.
        KeepAliveAndDisposeInner = DisposeInnerRef,
        // The names that the native system layer's ComObjectRefProxyHelper uses.
        DoNotAddRef = DoNotCreateRef,
        Dispose = DisposeInnerRef,
        DoNotDispose = ProhibitDispose,
        // The names that PluginCollection uses for its published plugin infos: the
        // proxy counts a reference of its own and may be disposed, which is the default.
        RefCounting = Default,
        AllowDispose = Default,
        /// <summary>
        /// Asks that calls through the proxy be serialized with a lock (a new flag: no other member
        /// means it). The generated proxies forward their calls without one.
        /// </summary>
        EnableLocking = 0x00000020,
        // The names the PixelFormatInfo cache uses: its shared proxies may not be disposed by
        // the callers they are handed to (the same as ProhibitDispose), and (a flag of its own) the
        // inner object may be called from any thread without the proxy serializing the calls.
        LockDispose = ProhibitDispose,
        AssumeThreadSafe = 0x00000040,
        // The name MemoryManager gives its singleton's proxy: the proxy takes over the
        // reference of the object it was made for, so the object is disposed with the last proxy.
        DisposeSelfOnFinalDispose = AssumeOwnership,
        /// <summary>
        /// The device context resource cache asks for its services with this (a new flag: no
        /// other member means it): where the object itself implements the interface, the new
        /// reference is the object itself with one more reference, not a proxy of it.
        /// </summary>
        IncludeSelfRef = 0x00000080,
        // The names DCDeviceContextPool gives its pooled proxies: the proxy's reference
        // is the only one tracked on the object (it takes over the reference it was made from, so
        // a count of one means the pool's proxy alone holds it), and (a flag of its own, which the
        // generated proxies read nowhere) the proxy stands for its object in comparisons.
        TrackProxyRefOnly = DoNotCreateRef,
        EqualsProxy = 0x00000100,
        // The name AnimationVariable uses: the proxy takes a reference of its own (a
        // clone), its caller having checked that the object may be proxied.
        CloneWithPrecheckedValidation = Default
    }
}
