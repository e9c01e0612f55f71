using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    /// <summary>
    /// Wraps a font family that is also a font list. It holds a separate IDWriteFontFamily2
    /// reference and lazily caches the family names.
    /// </summary>
    [ComObjectRefImpl(typeof(IDWriteFontFamily2), GenerateNativeObjectProperty = false)]
    internal unsafe class DWriteFontFamily2
        : DWriteFontList2,
            IFontFamily
    {
        // The native instance pointer.
        private IDWriteFontFamily2* pDWriteFontFamily2;
        /// <summary>
        /// Created on first access to FamilyNames and owned by this wrapper, which frees it in
        /// Dispose.
        /// </summary>
        private ILocalizedStrings? familyNames;

        public ILocalizedStrings FamilyNames
        {
            get
            {
                // Acquires the handle before the cache check, so a disposed wrapper throws even
                // when the names are already cached.
                using var self = AcquireSelfHandle();

                // The check and the assignment are not synchronized. Concurrent first calls could
                // each create a wrapper, and only the last one stays cached.
                if (this.familyNames is null)
                {
                    // ReSharper disable once UsingStatementResourceInitialization
                    using ComPtr<IDWriteLocalizedStrings> spFamilyNames = default;
                    self.pDWriteFontFamily2->GetFamilyNames(spFamilyNames.GetAddressOf()).ThrowOnError();
                    this.familyNames = ComObjectRef.CreateRef<ILocalizedStrings>(spFamilyNames).NotNull("ComObjectRef.CreateRef<ILocalizedStrings>(spFamilyNames)");
                }

                return this.familyNames;
            }
        }

        public IFont GetFirstMatchingFont(FontWeight weight, FontStretch stretch, FontStyle style)
        {
            using var self = this.AcquireSelfHandle();

            // ReSharper disable once UsingStatementResourceInitialization
            using ComPtr<IDWriteFont> spMatchingFont = default;
            // Picks the single best match for the weight, stretch and style. A failed HRESULT
            // throws instead of returning null.
            self.pDWriteFontFamily2->GetFirstMatchingFont(
                (DWRITE_FONT_WEIGHT)weight,
                (DWRITE_FONT_STRETCH)stretch,
                (DWRITE_FONT_STYLE)style,
                spMatchingFont.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<IFont>(spMatchingFont).NotNull("ComObjectRef.CreateRef<IFont>(spMatchingFont)");
        }

        public IFontList GetMatchingFonts(FontWeight weight, FontStretch stretch, FontStyle style)
        {
            using var self = this.AcquireSelfHandle();

            // ReSharper disable once UsingStatementResourceInitialization
            using ComPtr<IDWriteFontList> spMatchingFonts = default;
            // Returns every font in the family that matches, as a new list wrapper owned by the
            // caller.
            self.pDWriteFontFamily2->GetMatchingFonts(
                (DWRITE_FONT_WEIGHT)weight,
                (DWRITE_FONT_STRETCH)stretch,
                (DWRITE_FONT_STYLE)style,
                spMatchingFonts.GetAddressOf())
                .ThrowOnError();

            return ComObjectRef.CreateRef<IFontList>(spMatchingFonts).NotNull("ComObjectRef.CreateRef<IFontList>(spMatchingFonts)");
        }

        // You can AcquireSelfRef this object for usage local to this function, while
        // ensuring the object is not disposed while in-use
        /// <summary>
        /// Acquires the <see cref="SelfHandle"/> (self) reference for current object.
        /// </summary>
        /// <remarks>
        /// Use this method to create a reference to the current <see cref="DWriteFontFamily2"/> that is guaranteed to be alive during the
        /// lifetime of this handle, and prevents <see cref="Dispose(bool)"/> functions from freeing it until it is no longer used locally.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DWriteFontFamily2 self;

            public unsafe IDWriteFontFamily2* pDWriteFontFamily2
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => this.self.pDWriteFontFamily2;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DWriteFontFamily2 self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                GC.KeepAlive(self);
            }
        }

        internal static DWriteFontFamily2 Create(IDWriteFontFamily2* pObject)
        {
            return new DWriteFontFamily2(pObject);
        }

        // Create a .NET object from a given COM object pointer.
        // Most of the time for DirectWrite, we should be unconditionally returning an object from an API call.
        // But we include this because it doesn't hurt.
        internal static DWriteFontFamily2? TryCreate(IUnknown* pUnknown)
        {
            using (ComPtr<IDWriteFontFamily2> __spInterface = default)
            {
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFamily2>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return Create(__spInterface.Get());
                }
            }

            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDWriteFontFamily2* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DWriteFontFamily2Proxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using (ComPtr<IDWriteFontFamily2> __spInterface = default)
            {
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFamily2>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return CreateProxy(innerRef, __spInterface.Get(), proxyOptions);
                }
            }

            return null;

        }

        /// <summary>
        /// Constructs an instance of <see cref="DWriteFontFamily2"/>.
        /// </summary>
        public DWriteFontFamily2(IDWriteFontFamily2* pObject)
           : this(ComObject.GetInterfacePointer<IDWriteFontList2>(pObject), pObject)
        {
        }

        /// <summary>
        /// Drops the extra IDWriteFontList2 reference from GetInterfacePointer once the base class
        /// has taken its own. It then AddRefs the family pointer so this wrapper co-owns it until
        /// Dispose.
        /// </summary>
        private DWriteFontFamily2(IDWriteFontList2* pBaseObject, IDWriteFontFamily2* pObject)
           : base(pBaseObject)
        {
            pBaseObject->Release();
            pObject->AddRef();
            this.pDWriteFontFamily2 = pObject;
            GC.KeepAlive(this);
        }

        protected override void Dispose(bool disposing)
        {
            ComObject.SafeRelease<IDWriteFontFamily2>(ref this.pDWriteFontFamily2);
            // The disposing flag decides whether the cached names wrapper is disposed or only
            // cleared. The derived resources are released before base.Dispose.
            DisposableUtil.Free(ref this.familyNames, disposing);
            GC.KeepAlive(this);
            base.Dispose(disposing);
        }
    }
}
