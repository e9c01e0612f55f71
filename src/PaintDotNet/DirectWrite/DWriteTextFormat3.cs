/*
 * Wraps a native IDWriteTextFormat3 COM pointer as a managed ITextFormat. Every property and
 * method first takes a SelfHandle, which throws if the wrapper is disposed and keeps it reachable
 * until the native call returns. It then forwards to the matching DirectWrite getter or setter,
 * converting enums by numeric cast and structs by bit copy, and turning failed HRESULTs into
 * exceptions. The locale name, font collection and font family name have no setter here; they are
 * read once, cached in fields and cleared on Dispose. Static factories wrap a pointer directly or
 * obtain the interface through QueryInterface, and the proxy variants build DWriteTextFormat3Proxy
 * instead.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Interop;
using PointerToolkit;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PointerToolkit.PtrOperators;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectWrite
{
    [ComObjectRefImpl<IDWriteTextFormat3>]
    internal class DWriteTextFormat3
        : ComObjectRef
        , ITextFormat
    {
        /// <summary>
        /// Filled by the LocaleName getter on first read; null means it has not been fetched yet.
        /// </summary>
        private string? localeName;
        /// <summary>
        /// Wrapper created on first read of FontCollection and owned by this object, so Dispose
        /// frees it.
        /// </summary>
        private IFontCollection? fontCollection;
        /// <summary>
        /// Filled by the FontFamilyName getter on first read; an empty string is a valid cached
        /// result, distinct from null.
        /// </summary>
        private string? fontFamilyName;

        /// <summary>
        /// The pointer goes to the base as IUnknown*, and each later native call casts it back
        /// through SelfHandle.pDWriteTextFormat3.
        /// </summary>
        public unsafe DWriteTextFormat3(IDWriteTextFormat3* pObject)
            : base((IUnknown*)pObject)
        {
        }

        /// <summary>
        /// The caches are dropped before base.Dispose runs, so no cached wrapper outlives the
        /// native object it came from; fontCollection is released through DisposableUtil with the
        /// same disposing flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.localeName = null;
            DisposableUtil.Free(ref this.fontCollection, disposing);
            this.fontFamilyName = null;

            base.Dispose(disposing);
        }

        // Methods and properties

        public unsafe FlowDirection FlowDirection
        {
            get
            {
                // This pattern repeats in every member: disposal is checked before the raw pointer
                // is touched, and disposing the handle at scope end keeps this object alive until
                // the native call has finished.
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // A plain numeric cast, so FlowDirection values must match DWRITE_FLOW_DIRECTION
                // values one for one; the other enum properties rely on the same rule.
                return (FlowDirection)pDWriteTextFormat3->GetFlowDirection();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // A failing HRESULT from the setter surfaces as an exception rather than being
                // ignored.
                pDWriteTextFormat3->SetFlowDirection((DWRITE_FLOW_DIRECTION)value).ThrowOnError();
            }
        }

        public unsafe IFontCollection? FontCollection
        {
            get
            {
                // The handle is taken before the cache check, so a disposed object throws even
                // when a cached value exists.
                using var scopedRef = AcquireSelfHandle();

                // Only the first call reaches DirectWrite; every later call returns the same
                // IFontCollection instance.
                if (this.fontCollection is null)
                {
                    var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

                    // The local ComPtr releases the reference handed out by GetFontCollection when
                    // the getter's scope ends.
                    using var pFontCollection = new ComPtr<IDWriteFontCollection>();
                    pDWriteTextFormat3->GetFontCollection(pFontCollection.GetAddressOf()).ThrowOnError();
                    this.fontCollection = CreateRef<IFontCollection>(pFontCollection);
                }

                return this.fontCollection;
            }
        }

        public unsafe string FontFamilyName
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();

                if (this.fontFamilyName is null)
                {
                    var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

                    // The length excludes the terminating null, so zero means there is no name,
                    // and the native copy call is skipped.
                    uint len = pDWriteTextFormat3->GetFontFamilyNameLength();
                    if (len == 0)
                    {
                        this.fontFamilyName = string.Empty;
                    }
                    else
                    {
                        // string.Create allocates exactly len characters and lets the callback
                        // write straight into them; the lambda is static and cannot capture, so
                        // the native pointer travels in as the state argument via __ptr.
                        this.fontFamilyName = string.Create(
                            (int)len,
                            __ptr(pDWriteTextFormat3),
                            static (dst, pDWriteTextFormat3) =>
                            {
                                // Pinning gives the native call a stable char* into the string
                                // being built.
                                fixed (char* p = &dst.GetPinnableReference())
                                {
                                    // The capacity passed is dst.Length + 1 because DirectWrite
                                    // counts the terminator. For "Arial", len is 5 and capacity is
                                    // 6; the terminator lands in the null slot .NET keeps after a
                                    // string's characters.
                                    pDWriteTextFormat3.Get()->GetFontFamilyName(p, (uint)(dst.Length + 1)).ThrowOnError();
                                }
                            });
                    }
                }

                return this.fontFamilyName;
            }
        }

        public unsafe float FontSize
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // The size, stretch, style and weight getters return their values directly, so no
                // HRESULT check is needed.
                return pDWriteTextFormat3->GetFontSize();
            }
        }

        public unsafe FontStretch FontStretch
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (FontStretch)pDWriteTextFormat3->GetFontStretch();
            }
        }

        public unsafe FontStyle FontStyle
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (FontStyle)pDWriteTextFormat3->GetFontStyle();
            }
        }

        public unsafe FontWeight FontWeight
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (FontWeight)pDWriteTextFormat3->GetFontWeight();
            }
        }

        public unsafe float IncrementalTabStop
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return pDWriteTextFormat3->GetIncrementalTabStop();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetIncrementalTabStop(value).ThrowOnError();
            }
        }

        public unsafe bool LastLineWrapping
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // The native BOOL is converted to bool; any nonzero value reads as true.
                return (bool)pDWriteTextFormat3->GetLastLineWrapping();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetLastLineWrapping(value).ThrowOnError();
            }
        }

        public unsafe LineSpacing LineSpacing
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // The native struct is filled in place, then reinterpreted bit for bit;
                // Unsafe.BitCast requires LineSpacing and DWRITE_LINE_SPACING to be the same size.
                var v = default(DWRITE_LINE_SPACING);
                pDWriteTextFormat3->GetLineSpacing(&v).ThrowOnError();
                return Unsafe.BitCast<DWRITE_LINE_SPACING, LineSpacing>(v);
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                // The parameter's own address is reinterpreted as the native struct, relying on
                // the same identical layout as the getter.
                pDWriteTextFormat3->SetLineSpacing((DWRITE_LINE_SPACING*)&value).ThrowOnError();
            }
        }

        public unsafe string LocaleName
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();

                if (this.localeName is null)
                {
                    var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

                    // There is no zero-length branch here. With len 0, string.Create returns the
                    // empty string without running the callback, so the native copy is skipped.
                    uint len = pDWriteTextFormat3->GetLocaleNameLength();
                    this.localeName = string.Create(
                        (int)len,
                        __ptr(pDWriteTextFormat3),
                        static (dst, pDWriteTextFormat3) =>
                        {
                            fixed (char* p = &dst.GetPinnableReference())
                            {
                                pDWriteTextFormat3.Get()->GetLocaleName(p, (uint)(dst.Length + 1)).ThrowOnError();
                            }
                        });
                }

                return this.localeName;
            }
        }

        public unsafe OpticalAlignment OpticalAlignment
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (OpticalAlignment)pDWriteTextFormat3->GetOpticalAlignment();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetOpticalAlignment((DWRITE_OPTICAL_ALIGNMENT)value).ThrowOnError();
            }
        }

        public unsafe ParagraphAlignment ParagraphAlignment
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (ParagraphAlignment)pDWriteTextFormat3->GetParagraphAlignment();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetParagraphAlignment((DWRITE_PARAGRAPH_ALIGNMENT)value).ThrowOnError();
            }
        }

        public unsafe ReadingDirection ReadingDirection
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (ReadingDirection)pDWriteTextFormat3->GetReadingDirection();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetReadingDirection((DWRITE_READING_DIRECTION)value).ThrowOnError();
            }
        }

        public unsafe TextAlignment TextAlignment
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (TextAlignment)pDWriteTextFormat3->GetTextAlignment();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetTextAlignment((DWRITE_TEXT_ALIGNMENT)value).ThrowOnError();
            }
        }

        public unsafe TrimmingParameters Trimming
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

                // GetTrimming hands back both the trimming struct and a reference to the sign
                // object; this getter needs only the struct, but the sign reference still has to
                // be released.
                var trimmingSign = default(ComPtr<IDWriteInlineObject>);
                var trimming = default(DWRITE_TRIMMING);

                try
                {
                    pDWriteTextFormat3->GetTrimming(&trimming, trimmingSign.GetAddressOf()).ThrowOnError();
                    // The finally block runs after the return value is computed, so the sign
                    // reference is released on success and on failure alike.
                    return Unsafe.BitCast<DWRITE_TRIMMING, TrimmingParameters>(trimming);
                }
                finally
                {
                    trimmingSign.Dispose();
                }
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

                var trimmingSign = default(ComPtr<IDWriteInlineObject>);
                var oldTrimming = default(DWRITE_TRIMMING);

                try
                {
                    // The current sign is read first so that SetTrimming can pass it back
                    // unchanged; only the trimming parameters are replaced, and oldTrimming itself
                    // is discarded.
                    pDWriteTextFormat3->GetTrimming(&oldTrimming, trimmingSign.GetAddressOf()).ThrowOnError();
                    // The incoming TrimmingParameters is reinterpreted in place as
                    // DWRITE_TRIMMING, using the same layout as the getter's BitCast.
                    pDWriteTextFormat3->SetTrimming((DWRITE_TRIMMING*)&value, trimmingSign).ThrowOnError();
                }
                finally
                {
                    trimmingSign.Dispose();
                }
            }
        }

        public unsafe VerticalGlyphOrientation VerticalGlyphOrientation
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (VerticalGlyphOrientation)pDWriteTextFormat3->GetVerticalGlyphOrientation();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetVerticalGlyphOrientation((DWRITE_VERTICAL_GLYPH_ORIENTATION)value).ThrowOnError();
            }
        }

        public unsafe WordWrapping WordWrapping
        {
            get
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                return (WordWrapping)pDWriteTextFormat3->GetWordWrapping();
            }

            set
            {
                using var scopedRef = AcquireSelfHandle();
                var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;
                pDWriteTextFormat3->SetWordWrapping((DWRITE_WORD_WRAPPING)value).ThrowOnError();
            }
        }

        /// <summary>
        /// Builds a fresh wrapper on each call rather than caching one; the local ComPtr releases
        /// its reference when the method returns.
        /// </summary>
        public unsafe IFontFallback? GetFontFallback()
        {
            using var scopedRef = AcquireSelfHandle();
            var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

            using var fontFallback = new ComPtr<IDWriteFontFallback>();
            pDWriteTextFormat3->GetFontFallback(fontFallback.GetAddressOf()).ThrowOnError();
            return CreateRef<IFontFallback>(fontFallback);
        }

        /// <summary>
        /// The wrapper's native pointer is extracted into a local ComPtr, and that local reference
        /// is released in finally whether or not either call fails.
        /// </summary>
        public unsafe void SetFontFallback(IFontFallback? fontFallback)
        {
            using var scopedRef = AcquireSelfHandle();
            var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

            var pFontFallback = default(ComPtr<IDWriteFontFallback>);
            try
            {
                ComObject.GetIUnknown(fontFallback, &pFontFallback).ThrowOnError();
                pDWriteTextFormat3->SetFontFallback(pFontFallback).ThrowOnError();
            }
            finally
            {
                pFontFallback.Dispose();
            }
        }

        /// <summary>
        /// Uses GetTrimming only for its sign output; the trimming struct it also fills is thrown
        /// away.
        /// </summary>
        public unsafe IInlineObject? GetTrimmingSign()
        {
            using var scopedRef = AcquireSelfHandle();
            var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

            var trimming = default(DWRITE_TRIMMING);
            using var trimmingSign = new ComPtr<IDWriteInlineObject>();
            pDWriteTextFormat3->GetTrimming(&trimming, trimmingSign.GetAddressOf()).ThrowOnError();
            return CreateRef<IInlineObject>(trimmingSign);
        }

        /// <summary>
        /// Mirrors the Trimming setter in reverse: the current trimming struct is read and written
        /// back together with the new sign, so only the sign changes.
        /// </summary>
        public unsafe void SetTrimmingSign(IInlineObject? trimmingSign)
        {
            using var scopedRef = AcquireSelfHandle();
            var pDWriteTextFormat3 = scopedRef.pDWriteTextFormat3;

            var pTrimmingSign = default(ComPtr<IDWriteInlineObject>);
            try
            {
                ComObject.GetIUnknown(trimmingSign, &pTrimmingSign).ThrowOnError();
                var trimming = default(DWRITE_TRIMMING);
                // The previous sign reference returned by GetTrimming is released when this scope
                // ends.
                using var oldTrimmingSign = new ComPtr<IDWriteInlineObject>();
                pDWriteTextFormat3->GetTrimming(&trimming, oldTrimmingSign.GetAddressOf()).ThrowOnError();
                pDWriteTextFormat3->SetTrimming(&trimming, pTrimmingSign).ThrowOnError();
            }
            finally
            {
                pTrimmingSign.Dispose();
            }
        }

        /// <summary>
        /// Every member calls this first; constructing the handle is what performs the disposal
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// As a ref struct it lives only on the stack, so it cannot be stored in a field or held
        /// across an await; its lifetime is exactly the using scope that created it.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DWriteTextFormat3 self;
            /// <summary>
            /// The pointer is returned without AddRef and is valid only while this handle is in
            /// scope and the owner is not disposed.
            /// </summary>
            public unsafe IDWriteTextFormat3* pDWriteTextFormat3
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDWriteTextFormat3*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DWriteTextFormat3 self)
            {
                // Throws before any native pointer is exposed, so no member can reach DirectWrite
                // after Dispose.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(this.self);
        }

        /// <summary>
        /// Wraps a pointer already known to implement IDWriteTextFormat3, with no interface check.
        /// </summary>
        internal static unsafe DWriteTextFormat3 Create(IDWriteTextFormat3* pObject)
        {
            return new DWriteTextFormat3(pObject);
        }

        internal static unsafe DWriteTextFormat3? TryCreate(IUnknown* pUnknown)
        {
            // A successful QueryInterface adds a reference that this local ComPtr releases at
            // scope end, after Create has received the pointer.
            using var pObject = new ComPtr<IDWriteTextFormat3>();
            var hr = pUnknown->QueryInterface(__uuidof<IDWriteTextFormat3>(), (void**)pObject.GetAddressOf());
            // Any failing HRESULT, not only a missing interface, yields null rather than an
            // exception.
            return hr.SUCCEEDED
                ? Create(pObject.Get())
                : null;
        }

        /// <summary>
        /// Builds a proxy around innerRef instead of a direct wrapper; the pointer and options pass
        /// through unchanged.
        /// </summary>
        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDWriteTextFormat3* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DWriteTextFormat3Proxy(innerRef, pObject, proxyOptions);
        }

        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = new ComPtr<IDWriteTextFormat3>();
            // Same QueryInterface pattern as TryCreate: null on any failure, and the local
            // reference is released after the proxy is built.
            var hr = pUnknown->QueryInterface(__uuidof<IDWriteTextFormat3>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED
                ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
                : null;
        }
    }
}
