using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Wraps a DirectWrite font face that can read colour-glyph paint data. It holds its own
    /// reference to the IDWriteFontFace7 interface next to the base class's IDWriteFontFace6
    /// reference, and each reference is released on its own.
    /// </summary>
    [ComObjectRefImpl(typeof(IDWriteFontFace7), GenerateNativeObjectProperty = false)]
    internal unsafe class DWriteFontFace7
        : DWriteFontFace6,
            IFontFace7
    {
        // The native instance pointer.
        private IDWriteFontFace7* pDWriteFontFace7;

        public PaintFeatureLevel GetPaintFeatureLevel(GlyphImageFormats glyphImageFormat)
        {
            // The handle checks that the object is not disposed, and keeps it alive until the
            // native call returns, so Dispose cannot release the pointer mid-call.
            using var self = this.AcquireSelfHandle();

            var paintFeatureLevel = self.pDWriteFontFace7->GetPaintFeatureLevel((DWRITE_GLYPH_IMAGE_FORMATS)glyphImageFormat);
            return (PaintFeatureLevel)paintFeatureLevel;
        }

        public IPaintReader CreatePaintReader(
            GlyphImageFormats glyphImageFormat,
            PaintFeatureLevel paintFeatureLevel)
        {
            using var self = this.AcquireSelfHandle();

            // ReSharper disable once UsingStatementResourceInitialization
            using ComPtr<IDWritePaintReader> spPaintReader = default;
            // A failed HRESULT throws here, before any wrapper is created. The ComPtr then
            // releases whatever was written to the out pointer when the method exits.
            self.pDWriteFontFace7->CreatePaintReader(
                (DWRITE_GLYPH_IMAGE_FORMATS)glyphImageFormat,
                (DWRITE_PAINT_FEATURE_LEVEL)paintFeatureLevel,
                spPaintReader.GetAddressOf())
                .ThrowOnError();

            // CreateRef takes its own reference to the reader. The using-scoped ComPtr drops the
            // reference the native call returned, so the count stays balanced.
            return ComObjectRef.CreateRef<IPaintReader>(spPaintReader).NotNull("ComObjectRef.CreateRef<IPaintReader>(spPaintReader)");
        }

        #region IFontFace implementation partials
        /// <summary>
        /// Explicit interface members forward to the inherited overloads, so one implementation
        /// serves both IFontFace and the derived wrappers.
        /// </summary>
        TextRenderingMode IFontFace.GetRecommendedRenderingMode(
            float emSize,
            Vector2Float dpi,
            in Matrix3x2Float? transform,
            bool isSideways,
            OutlineThreshold outlineThreshold,
            TextMeasuringMode measuringMode,
            ITextRenderingParameters renderingParameters)
        {
            return this.GetRecommendedRenderingMode(
               emSize,
               dpi,
               in transform,
               isSideways,
               outlineThreshold,
               measuringMode,
               renderingParameters);
        }

        void IFontFace.ReleaseGlyphImageData(in GlyphImageData glyphImageData)
        {
            this.ReleaseGlyphImageData(
               in glyphImageData);
        }

        #endregion

        // You can AcquireSelfRef this object for usage local to this function, while
        // ensuring the object is not disposed while in-use
        /// <summary>
        /// Acquires the <see cref="SelfHandle"/> (self) reference for current object.
        /// </summary>
        /// <remarks>
        /// Use this method to create a reference to the current <see cref="DWriteFontFace7"/> that is guaranteed to be alive during the
        /// lifetime of this handle, and prevents <see cref="Dispose(bool)"/> functions from freeing it until it is no longer used locally.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// A ref struct lives only on the stack, so the handle cannot outlive the method that
        /// acquired it. The pointer it exposes is only valid while the handle is in scope.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DWriteFontFace7 self;

            public IDWriteFontFace7* pDWriteFontFace7
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => this.self.pDWriteFontFace7;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DWriteFontFace7 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Extends the wrapper's lifetime to this point. Without it the GC could finalize
                // the wrapper while the raw pointer is still in use.
                GC.KeepAlive(self);
            }
        }

        internal static DWriteFontFace7 Create(IDWriteFontFace7* pObject)
        {
            return new DWriteFontFace7(pObject);
        }

        // Create a .NET object from a given COM object pointer.
        // Most of the time for DirectWrite, we should be unconditionally returning an object from an API call.
        // But we include this because it doesn't hurt.
        internal static DWriteFontFace7? TryCreate(IUnknown* pUnknown)
        {
            using (ComPtr<IDWriteFontFace7> __spInterface = default)
            {
                // QueryInterface adds a reference that the ComPtr releases at the end of the using
                // block. The constructor adds its own reference, so the caller's pointer is never
                // consumed.
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFace7>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return Create(__spInterface.Get());
                }
            }

            // Returns null when the object does not support IDWriteFontFace7, for example on older
            // DirectWrite runtimes.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDWriteFontFace7* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DWriteFontFace7Proxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using (ComPtr<IDWriteFontFace7> __spInterface = default)
            {
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFace7>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return CreateProxy(innerRef, __spInterface.Get(), proxyOptions);
                }
            }

            return null;

        }

        /// <summary>
        /// Constructs an instance of <see cref="DWriteFontFace7"/>.
        /// </summary>
        public DWriteFontFace7(IDWriteFontFace7* pObject)
           : this(ComObject.GetInterfacePointer<IDWriteFontFace6>(pObject), pObject)
        {
        }

        /// <summary>
        /// The public constructor's GetInterfacePointer call hands over an extra IDWriteFontFace6
        /// reference. The base constructor keeps its own, so that extra one is released here.
        /// AddRef makes this wrapper a co-owner of the IDWriteFontFace7 pointer, which it releases
        /// in Dispose.
        /// </summary>
        private DWriteFontFace7(IDWriteFontFace6* pBaseObject, IDWriteFontFace7* pObject)
           : base(pBaseObject)
        {
            pBaseObject->Release();
            pObject->AddRef();
            this.pDWriteFontFace7 = pObject;
            // Keeps the wrapper reachable until the pointer field is stored, so a finalizer cannot
            // run against a half-built object.
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            // The derived pointer is released before base.Dispose releases the base interface.
            // SafeRelease nulls the field, so a repeated Dispose does not release it twice.
            ComObject.SafeRelease<IDWriteFontFace7>(ref this.pDWriteFontFace7);
            GC.KeepAlive(this);
            base.Dispose(disposing);
        }
    }
}
