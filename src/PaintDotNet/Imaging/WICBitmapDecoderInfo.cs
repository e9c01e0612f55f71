/*
 * Wraps a native WIC decoder-info object. Its signature patterns are read once with a two-call
 * size-then-fill query, converted and cached. It can also create decoders, optionally initialized
 * on a managed stream turned into an IStream, test a stream against the patterns, and query a
 * decoder's capabilities for a stream. Every instance member first acquires a SelfHandle, which
 * rejects a disposed wrapper and keeps it alive until the native call returns. The static helpers
 * build a wrapper or proxy from a pointer, or return null when QueryInterface fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[ComObjectRefImpl<IWICBitmapDecoderInfo>]
internal class WICBitmapDecoderInfo
    : WICBitmapCodecInfo,
      IBitmapDecoderInfo
{
    /// <summary>
    /// Call-scoped guard: the constructor throws through VerifyNotDisposed on a disposed wrapper,
    /// and the native pointer it exposes must not be used after the handle is disposed.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly WICBitmapDecoderInfo self;

        public unsafe IWICBitmapDecoderInfo* pWICBitmapDecoderInfo
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IWICBitmapDecoderInfo*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(WICBitmapDecoderInfo self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable up to this point, so finalization cannot release the
            // native object while a raw pointer from this handle is still in use.
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    /// <summary>
    /// Null means the patterns have not been read yet; the first Patterns access fills it and later
    /// accesses reuse it.
    /// </summary>
    private IReadOnlyList<BitmapPattern>? patterns;

    public unsafe WICBitmapDecoderInfo(IWICBitmapDecoderInfo* pObject)
        : base((IWICBitmapCodecInfo*)pObject)
    {
    }

    public unsafe IReadOnlyList<BitmapPattern> Patterns
    {
        get
        {
            using var self = AcquireSelfHandle();

            if (this.patterns == null)
            {
                uint cbPatterns;
                uint patternCount;
                // A size-only query with a zero-byte null buffer returns the pattern count and the
                // total byte size, which covers the structs plus the pattern and mask bytes WIC
                // stores after them.
                self.pWICBitmapDecoderInfo->GetPatterns(0, null, &patternCount, &cbPatterns).ThrowOnError();

                if (patternCount == 0)
                {
                    this.patterns = Array.Empty<BitmapPattern>();
                }
                else
                {
                    // Sized in bytes rather than by count so the trailing pattern and mask bytes
                    // fit behind the structs.
                    using var patternsBuffer = NativeAlloc<WICBitmapPattern>.AllocFromMinByteSize(cbPatterns, true);

                    uint actualPatternCount;
                    uint actualCbPatterns;

                    self.pWICBitmapDecoderInfo->GetPatterns(cbPatterns, patternsBuffer, &actualPatternCount, &actualCbPatterns).ThrowOnError();

                    // The fill must report the same count and size as the query; any difference
                    // throws rather than reading a buffer of unexpected shape.
                    if (patternCount != actualPatternCount || cbPatterns != actualCbPatterns)
                    {
                        throw new InternalErrorException();
                    }

                    var patterns = new BitmapPattern[patternCount];

                    for (int i = 0; i < patterns.Length; ++i)
                    {
                        // Pattern and Mask are pointers into patternsBuffer, which is freed when
                        // this else block ends.
                        var wicPattern = patternsBuffer[i];

                        var pattern = new BitmapPattern(
                            (long)wicPattern.Position.QuadPart,
                            wicPattern.Pattern,
                            wicPattern.Mask,
                            checked((int)wicPattern.Length),
                            wicPattern.EndOfStream);

                        patterns[i] = pattern;
                    }

                    this.patterns = patterns;
                }
            }

            return this.patterns;
        }
    }

    /// <summary>
    /// Returns a decoder that is not yet initialized on any stream; the local reference is released
    /// when the method returns.
    /// </summary>
    public unsafe IBitmapDecoder CreateInstance()
    {
        using var self = AcquireSelfHandle();
        using var spBitmapDecoder = default(ComPtr<IWICBitmapDecoder>);
        self.pWICBitmapDecoderInfo->CreateInstance(spBitmapDecoder.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef<IBitmapDecoder>(spBitmapDecoder).NotNull();
    }

    /// <summary>
    /// cacheOptions is cast directly, so BitmapDecodeOptions values must equal the matching
    /// WICDecodeOptions values.
    /// </summary>
    public unsafe IBitmapDecoder CreateInstance(Stream stream, BitmapDecodeOptions cacheOptions)
    {
        using var self = AcquireSelfHandle();

        // Declared outside a using so its address can be passed to GetIUnknown; the finally
        // releases it on success and on every throw.
        var spStream = default(ComPtr<IStream>);
        try
        {
            ComObject.GetIUnknown(stream, &spStream).ThrowOnError();
            using var spBitmapDecoder = default(ComPtr<IWICBitmapDecoder>);
            self.pWICBitmapDecoderInfo->CreateInstance(spBitmapDecoder.GetAddressOf()).ThrowOnError();
            spBitmapDecoder.Get()->Initialize(spStream.Get(), (WICDecodeOptions)cacheOptions).ThrowOnError();
            return ComObjectRef.CreateRef<IBitmapDecoder>(spBitmapDecoder).NotNull();
        }
        finally
        {
            spStream.Dispose();
        }
    }

    public unsafe bool MatchesPattern(Stream stream)
    {
        using var self = AcquireSelfHandle();

        var spiStream = default(ComPtr<IStream>);
        try
        {
            ComObject.GetIUnknown(stream, &spiStream).ThrowOnError();

            BOOL matches;
            self.pWICBitmapDecoderInfo->MatchesPattern(spiStream.Get(), &matches).ThrowOnError();
            return matches;
        }
        finally
        {
            spiStream.Dispose();
        }
    }

    /// <summary>
    /// Creates a new decoder on each call only to ask it about the stream; the native flags are
    /// cast straight to BitmapDecoderCapabilities.
    /// </summary>
    public unsafe BitmapDecoderCapabilities QueryCapability(Stream stream)
    {
        using var self = AcquireSelfHandle();

        var spiStream = default(ComPtr<IStream>);
        try
        {
            ComObject.GetIUnknown<IStream>(stream, &spiStream).ThrowOnError();

            using var spBitmapDecoder = default(ComPtr<IWICBitmapDecoder>);
            self.pWICBitmapDecoderInfo->CreateInstance(spBitmapDecoder.GetAddressOf()).ThrowOnError();

            uint capability;
            spBitmapDecoder.Get()->QueryCapability(spiStream.Get(), &capability).ThrowOnError();
            return (BitmapDecoderCapabilities)capability;
        }
        finally
        {
            spiStream.Dispose();
        }
    }

    internal static unsafe WICBitmapDecoderInfo Create(IWICBitmapDecoderInfo* pObject)
    {
        return new WICBitmapDecoderInfo(pObject);
    }

    /// <summary>
    /// A failed QueryInterface yields null instead of throwing; the reference QueryInterface added
    /// is released when the method returns, on either branch.
    /// </summary>
    internal static unsafe WICBitmapDecoderInfo? TryCreate(IUnknown* pUnknown)
    {
        using var spWICBitmapDecoderInfo = default(ComPtr<IWICBitmapDecoderInfo>);
        return pUnknown->QueryInterface(__uuidof<IWICBitmapDecoderInfo>(), (void**)spWICBitmapDecoderInfo.GetAddressOf()).SUCCEEDED
            ? Create(spWICBitmapDecoderInfo.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICBitmapDecoderInfo* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.WICBitmapDecoderInfoProxy(innerRef, pObject, proxyOptions);
    }

    /// <summary>
    /// Same interface check as TryCreate, but wraps the result in a proxy around innerRef.
    /// </summary>
    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spWICBitmapDecoderInfo = default(ComPtr<IWICBitmapDecoderInfo>);
        return pUnknown->QueryInterface(__uuidof<IWICBitmapDecoderInfo>(), (void**)spWICBitmapDecoderInfo.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spWICBitmapDecoderInfo.Get(), proxyOptions)
            : null;
    }
}
