/*
 * Wraps a native DirectWrite font fallback builder: callers add Unicode-range-to-family mappings,
 * or copy the mappings of an existing fallback, then build an IFontFallback from everything added
 * so far. Each public method first acquires a SelfHandle, which fails on a disposed object and
 * keeps the wrapper reachable until the method ends. Managed arguments become native pointers
 * before each call: interface wrappers through ComObject.GetIUnknown, and spans and strings by
 * pinning. Any failing HRESULT is turned into an exception by ThrowOnError. The static factories
 * wrap raw pointers, and the Try variants return null when QueryInterface fails.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.DirectWrite.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.DirectWrite
{
    [ComObjectRefImpl<IDWriteFontFallbackBuilder>]
    internal unsafe class DWriteFontFallbackBuilder
        : ComObjectRef,
            IFontFallbackBuilder
    {
        public void AddMapping(
            ReadOnlySpan<UnicodeRange> ranges,
            ReadOnlySpan<string> targetFamilyNames,
            IFontCollection fontCollection,
            string localeName,
            string baseFamilyName,
            float scale)
        {
            using var self = this.AcquireSelfHandle();

            // Declared without using so that the finally block releases whatever reference
            // GetIUnknown stored, even when a later step throws.
            ComPtr<IDWriteFontCollection> fontCollectionPointer = default;
            try
            {
                ComObject.GetIUnknown<IDWriteFontCollection>(fontCollection, &fontCollectionPointer).ThrowOnError();

                // Pins the managed family-name strings so their addresses stay fixed while the
                // native call reads them through the pointer table built below.
                using var pTargetFamilyNames = PinnedArray.Create(targetFamilyNames);
                {
                    // Native table of one pointer per family name, passed to DirectWrite as a
                    // char** whose count is targetFamilyNames.Length.
                    using var pTargetFamilyNamesP = NativeAlloc.New<nint>(targetFamilyNames.Length, true);

                    // For two names, slot 0 gets the pinned address of name 0 and slot 1 that of
                    // name 1.
                    for (int i = 0; i < targetFamilyNames.Length; i++)
                    {
                        pTargetFamilyNamesP[i] = (nint)pTargetFamilyNames.GetAddressOf(i);
                    }

                    // An empty span pins to a null pointer, which is passed together with a count
                    // of 0.
                    fixed (UnicodeRange* pRanges = ranges)
                    {
                        // Pinning a null string yields a null pointer, so a null localeName or
                        // baseFamilyName reaches the native call as null.
                        fixed (char* __localeName = localeName)
                        {
                            fixed (char* __baseFamilyName = baseFamilyName)
                            {
                                // The ranges are reinterpreted as DWRITE_UNICODE_RANGE, so
                                // UnicodeRange must keep the same memory layout.
                                self.pDWriteFontFallbackBuilder->AddMapping(
                                    (DWRITE_UNICODE_RANGE*)pRanges,
                                    (uint)ranges.Length,
                                    (char**)pTargetFamilyNamesP.Get(),
                                            (uint)targetFamilyNames.Length,
                                    fontCollectionPointer,
                                    __localeName,
                                    __baseFamilyName,
                                    scale
                                ).ThrowOnError();
                            }
                        }
                    }
                }
            }
            finally
            {
                // Releases the collection reference obtained above, whether or not AddMapping
                // threw.
                fontCollectionPointer.Dispose();
            }
        }

        public void AddMappings(IFontFallback fontFallback)
        {
            // Checked before the handle is acquired, so a null argument fails before any native
            // work.
            Validate.IsNotNull(fontFallback);

            using var self = this.AcquireSelfHandle();

            ComPtr<IDWriteFontFallback> fontFallbackPointer = default;
            try
            {
                ComObject.GetIUnknown<IDWriteFontFallback>(fontFallback, &fontFallbackPointer).ThrowOnError();

                // Copies every mapping held by the given fallback into this builder.
                self.pDWriteFontFallbackBuilder->AddMappings(
                    fontFallbackPointer)
                    .ThrowOnError();
            }
            finally
            {
                fontFallbackPointer.Dispose();
            }
        }

        public IFontFallback CreateFontFallback()
        {
            using var self = this.AcquireSelfHandle();

            // ReSharper disable once UsingStatementResourceInitialization
            using ComPtr<IDWriteFontFallback> spFontFallback = default;
            self.pDWriteFontFallbackBuilder->CreateFontFallback(
                spFontFallback.GetAddressOf())
                .ThrowOnError();

            // NotNull throws if no wrapper could be created for the returned native pointer.
            return ComObjectRef.CreateRef<IFontFallback>(spFontFallback).NotNull("ComObjectRef.CreateRef<IFontFallback>(spFontFallback)");
        }

        // You can AcquireSelfRef this object for usage local to this function, while
        // ensuring the object is not disposed while in-use
        /// <summary>
        /// Acquires the <see cref="SelfHandle"/> (self) reference for current object.
        /// </summary>
        /// <remarks>
        /// Use this method to create a reference to the current <see cref="DWriteFontFallbackBuilder"/> that is guaranteed to be alive during the
        /// lifetime of this handle, and prevents <see cref="Dispose(bool)"/> functions from freeing it until it is no longer used locally.
        /// </remarks>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle() => new(this);

        /// <summary>
        /// A ref struct, so the handle cannot outlive the calling method's stack frame.
        /// </summary>
        protected readonly ref struct SelfHandle
            : IDisposable
        {
            private readonly DWriteFontFallbackBuilder self;

            public IDWriteFontFallbackBuilder* pDWriteFontFallbackBuilder
            {
                // The pointer is borrowed without AddRef and is valid only while the handle keeps
                // the wrapper alive.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDWriteFontFallbackBuilder*)this.self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DWriteFontFallbackBuilder self)
            {
                // Throws if the wrapper has already been disposed, before any native pointer is
                // used.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until this point, so it cannot be collected and its
                // native object freed while a native call is still running.
                GC.KeepAlive(self);
            }
        }

        internal static DWriteFontFallbackBuilder Create(IDWriteFontFallbackBuilder* pObject)
        {
            return new DWriteFontFallbackBuilder(pObject);
        }

        // Create a .NET object from a given COM object pointer.
        // Most of the time for DirectWrite, we should be unconditionally returning an object from an API call.
        // But we include this because it doesn't hurt.
        internal static DWriteFontFallbackBuilder? TryCreate(IUnknown* pUnknown)
        {
            // The ComPtr holds the reference returned by QueryInterface and releases it when the
            // block exits.
            using (ComPtr<IDWriteFontFallbackBuilder> __spInterface = default)
            {
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFallbackBuilder>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    // Create is handed the raw pointer while the ComPtr above still owns its
                    // reference.
                    return Create(__spInterface.Get());
                }
            }

            // Reached when pUnknown does not implement IDWriteFontFallbackBuilder.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDWriteFontFallbackBuilder* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DWriteFontFallbackBuilderProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using (ComPtr<IDWriteFontFallbackBuilder> __spInterface = default)
            {
                // Same query as in TryCreate, but it builds a proxy around innerRef instead of a
                // plain wrapper.
                if (pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IDWriteFontFallbackBuilder>(), (void**)__spInterface.GetAddressOf()).SUCCEEDED)
                {
                    return CreateProxy(innerRef, __spInterface.Get(), proxyOptions);
                }
            }

            return null;

        }

        /// <summary>
        /// Constructs an instance of <see cref="DWriteFontFallbackBuilder"/>.
        /// </summary>
        public DWriteFontFallbackBuilder(IDWriteFontFallbackBuilder* pObject)
           : base((IUnknown*)(PIDWriteFontFallbackBuilder)pObject)
        {
        }
    }
}
