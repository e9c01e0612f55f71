/*
 * Wraps five native DirectComposition filter-effect interfaces and the clip interface in managed
 * reference objects that all follow one pattern. Each constructor passes its typed pointer, cast
 * to a base interface, to a base wrapper. The static TryCreate and TryCreateProxy methods ask an
 * arbitrary IUnknown for the specific interface and build a wrapper or a proxy only when
 * QueryInterface succeeds, returning null otherwise. Code in a class or a subclass reaches the
 * native object through AcquireSelfHandle. That handle checks that the wrapper is not disposed,
 * exposes the raw pointer without adding a reference, and keeps the wrapper reachable until the
 * handle is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
// using PaintDotNet.DirectX;  (no such namespace here: it would hide the interop DirectX class and aliases that the other files name)
// using PaintDotNet.DirectX.Proxies;  (no such namespace here: it would hide the interop DirectX class and aliases that the other files name)
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

using static TerraFX.Interop.DirectX.DIRECTX_MATH;
using static TerraFX.Interop.Windows.Windows;

#pragma warning disable IDE1006 // Naming Styles

namespace PaintDotNet.DirectComposition
{
#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    [ComObjectRefImpl<IDCompositionArithmeticCompositeEffect>]
    internal unsafe class DCompositionArithmeticCompositeEffect
        : DCompositionFilterEffect, ICompositionArithmeticCompositeEffect
    {
        /// <summary>
        /// The pointer is upcast to IDCompositionFilterEffect* for the base constructor. This works
        /// because the arithmetic composite interface derives from the filter effect interface, so
        /// one vtable pointer serves both types. SelfHandle later casts it back down.
        /// </summary>
        public DCompositionArithmeticCompositeEffect(IDCompositionArithmeticCompositeEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        /// <summary>
        /// Each call returns a fresh handle, so the disposal check in the SelfHandle constructor
        /// runs every time, before any native pointer is handed out. Use it in a using statement so
        /// that Dispose marks the end of native use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// The return type is nullable, but this method always returns a new wrapper and does not
        /// call QueryInterface. The caller must already hold a pointer of exactly this interface
        /// type.
        /// </summary>
        internal static DCompositionArithmeticCompositeEffect? Create(IDCompositionArithmeticCompositeEffect* pObject)
        {
            return new DCompositionArithmeticCompositeEffect(pObject);
        }

        internal static DCompositionArithmeticCompositeEffect? TryCreate(IUnknown* pUnknown)
        {
            // The ComPtr owns the reference that QueryInterface adds and releases it when the
            // method returns, after Create has run. The wrapper therefore cannot depend on that
            // reference to keep the native object alive.
            using var pDCompositionArithmeticCompositeEffect = default(ComPtr<IDCompositionArithmeticCompositeEffect>);

            // On success Create receives the raw pointer. On any failure HRESULT, such as when the
            // object does not implement this interface, the method returns null and the
            // still-empty ComPtr has nothing to release. pUnknown is dereferenced directly, so it
            // must not be null.
            return pUnknown->QueryInterface(__uuidof<IDCompositionArithmeticCompositeEffect>(), (void**)pDCompositionArithmeticCompositeEffect.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionArithmeticCompositeEffect.Get())
                 : null;
        }

        /// <summary>
        /// Always builds a new proxy over innerRef for this interface. The nullable return type
        /// does not mean this path ever yields null.
        /// </summary>
        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionArithmeticCompositeEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionArithmeticCompositeEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // Same ownership as in TryCreate: the queried reference is released at scope exit,
            // after CreateProxy has received the pointer.
            using var pDCompositionArithmeticCompositeEffect = default(ComPtr<IDCompositionArithmeticCompositeEffect>);

            // A failed query returns null instead of a proxy. innerRef and proxyOptions pass
            // through unchanged on success.
            return pUnknown->QueryInterface(__uuidof<IDCompositionArithmeticCompositeEffect>(), (void**)pDCompositionArithmeticCompositeEffect.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionArithmeticCompositeEffect.Get(), proxyOptions)
                 : null;
        }

        /// <summary>
        /// As a ref struct, the handle can live only on the stack and cannot be stored in a field
        /// or captured. This limits the pointer it exposes to the scope that acquired the handle.
        /// </summary>
        protected readonly ref struct SelfHandle
        {
            /// <summary>
            /// A strong reference that keeps the wrapper reachable for as long as the handle is in
            /// use.
            /// </summary>
            private readonly DCompositionArithmeticCompositeEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionArithmeticCompositeEffect self)
            {
                // The check runs before the field is assigned, so no handle is ever built over a
                // wrapper that has already been disposed.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionArithmeticCompositeEffect* pDCompositionArithmeticCompositeEffect
            {
                // Returns the pointer without AddRef, so callers must not Release it or use it
                // after the handle is disposed. The cast reverses the constructor's upcast to the
                // filter effect interface.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionArithmeticCompositeEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // GC.KeepAlive keeps the wrapper reachable up to this point. Without it, the
                // collector could reclaim or finalize the wrapper while a native call through the
                // raw pointer is still running.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix

#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    [ComObjectRefImpl<IDCompositionBlendEffect>]
    internal unsafe partial class DCompositionBlendEffect
        : DCompositionFilterEffect, ICompositionBlendEffect
    {
        /// <summary>
        /// The blend effect interface derives from the filter effect interface, so this upcast is
        /// valid and SelfHandle reverses it.
        /// </summary>
        public DCompositionBlendEffect(IDCompositionBlendEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        /// <summary>
        /// Always constructs a wrapper and does no interface check; the pointer must already be an
        /// IDCompositionBlendEffect.
        /// </summary>
        internal static DCompositionBlendEffect? Create(IDCompositionBlendEffect* pObject)
        {
            return new DCompositionBlendEffect(pObject);
        }

        internal static DCompositionBlendEffect? TryCreate(IUnknown* pUnknown)
        {
            // The ComPtr's reference is released when this method returns, so the wrapper built by
            // Create must not rely on it.
            using var pDCompositionBlendEffect = default(ComPtr<IDCompositionBlendEffect>);

            // Returns null when the object does not expose the blend effect interface or the query
            // fails for any other reason.
            return pUnknown->QueryInterface(__uuidof<IDCompositionBlendEffect>(), (void**)pDCompositionBlendEffect.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionBlendEffect.Get())
                 : null;
        }

        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionBlendEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionBlendEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using var pDCompositionBlendEffect = default(ComPtr<IDCompositionBlendEffect>);

            // Same probe as TryCreate, but on success the pointer goes to a
            // DCompositionBlendEffectProxy over innerRef instead of a new wrapper.
            return pUnknown->QueryInterface(__uuidof<IDCompositionBlendEffect>(), (void**)pDCompositionBlendEffect.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionBlendEffect.Get(), proxyOptions)
                 : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionBlendEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionBlendEffect self)
            {
                // The disposal check comes first, so a blend-effect handle cannot exist over a
                // disposed wrapper.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionBlendEffect* pDCompositionBlendEffect
            {
                // A borrowed pointer with no added reference; it is valid only until Dispose below
                // runs.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionBlendEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the blend wrapper reachable until the handle ends, so native calls made
                // through the borrowed pointer finish before the wrapper can be collected.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix

#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    [ComObjectRefImpl<IDCompositionBrightnessEffect>]
    internal unsafe class DCompositionBrightnessEffect
        : DCompositionFilterEffect, ICompositionBrightnessEffect
    {
        /// <summary>
        /// Upcast to the filter effect interface for the base class. This is valid because the
        /// brightness effect interface inherits from it.
        /// </summary>
        public DCompositionBrightnessEffect(IDCompositionBrightnessEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionBrightnessEffect? Create(IDCompositionBrightnessEffect* pObject)
        {
            return new DCompositionBrightnessEffect(pObject);
        }

        /// <summary>
        /// Queries for the brightness effect interface and builds a wrapper only when the query
        /// succeeds. The temporary ComPtr releases its reference at scope exit.
        /// </summary>
        internal static DCompositionBrightnessEffect? TryCreate(IUnknown* pUnknown)
        {
            using var pDCompositionBrightnessEffect = default(ComPtr<IDCompositionBrightnessEffect>);

            return pUnknown->QueryInterface(__uuidof<IDCompositionBrightnessEffect>(), (void**)pDCompositionBrightnessEffect.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionBrightnessEffect.Get())
                 : null;
        }

        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionBrightnessEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionBrightnessEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // The ComPtr's reference is released at scope exit, after CreateProxy has received the
            // pointer.
            using var pDCompositionBrightnessEffect = default(ComPtr<IDCompositionBrightnessEffect>);

            // On failure the result is null. On success the brightness proxy receives innerRef,
            // the pointer and proxyOptions.
            return pUnknown->QueryInterface(__uuidof<IDCompositionBrightnessEffect>(), (void**)pDCompositionBrightnessEffect.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionBrightnessEffect.Get(), proxyOptions)
                 : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionBrightnessEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionBrightnessEffect self)
            {
                // A disposed wrapper is caught here, before the handle can hand out its pointer.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionBrightnessEffect* pDCompositionBrightnessEffect
            {
                // The pointer carries no added reference, so it must not be released or kept
                // beyond the handle's lifetime.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionBrightnessEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Extends the wrapper's lifetime to the end of the handle's scope.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix

#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    [ComObjectRefImpl<IDCompositionColorMatrixEffect>]
    internal unsafe class DCompositionColorMatrixEffect
        : DCompositionFilterEffect, ICompositionColorMatrixEffect
    {
        /// <summary>
        /// The color matrix effect interface derives from the filter effect interface, so the base
        /// class can store the pointer under that type.
        /// </summary>
        public DCompositionColorMatrixEffect(IDCompositionColorMatrixEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionColorMatrixEffect? Create(IDCompositionColorMatrixEffect* pObject)
        {
            return new DCompositionColorMatrixEffect(pObject);
        }

        /// <summary>
        /// Returns a wrapper only if the object answers QueryInterface for the color matrix
        /// interface; otherwise it returns null.
        /// </summary>
        internal static DCompositionColorMatrixEffect? TryCreate(IUnknown* pUnknown)
        {
            using var pDCompositionColorMatrixEffect = default(ComPtr<IDCompositionColorMatrixEffect>);

            return pUnknown->QueryInterface(__uuidof<IDCompositionColorMatrixEffect>(), (void**)pDCompositionColorMatrixEffect.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionColorMatrixEffect.Get())
                 : null;
        }

        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionColorMatrixEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionColorMatrixEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // As in the other factories, the queried reference lives only until the method
            // returns.
            using var pDCompositionColorMatrixEffect = default(ComPtr<IDCompositionColorMatrixEffect>);

            // The proxy receives the same innerRef and options it was given; a failed query yields
            // null.
            return pUnknown->QueryInterface(__uuidof<IDCompositionColorMatrixEffect>(), (void**)pDCompositionColorMatrixEffect.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionColorMatrixEffect.Get(), proxyOptions)
                 : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionColorMatrixEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionColorMatrixEffect self)
            {
                // Runs the disposal check once per acquired handle.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionColorMatrixEffect* pDCompositionColorMatrixEffect
            {
                // Cast back from the stored filter effect pointer to the color matrix interface,
                // without AddRef.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionColorMatrixEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the color matrix wrapper reachable until native use through the handle has
                // finished.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix

#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    [ComObjectRefImpl<IDCompositionCompositeEffect>]
    internal unsafe class DCompositionCompositeEffect
        : DCompositionFilterEffect, ICompositionCompositeEffect
    {
        /// <summary>
        /// Upcast to the filter effect interface, which the composite effect interface inherits.
        /// </summary>
        public DCompositionCompositeEffect(IDCompositionCompositeEffect* pObject)
            : base((IDCompositionFilterEffect*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionCompositeEffect? Create(IDCompositionCompositeEffect* pObject)
        {
            return new DCompositionCompositeEffect(pObject);
        }

        /// <summary>
        /// Probes the object for the composite effect interface; any failed HRESULT produces null
        /// instead of a wrapper.
        /// </summary>
        internal static DCompositionCompositeEffect? TryCreate(IUnknown* pUnknown)
        {
            using var pDCompositionCompositeEffect = default(ComPtr<IDCompositionCompositeEffect>);

            return pUnknown->QueryInterface(__uuidof<IDCompositionCompositeEffect>(), (void**)pDCompositionCompositeEffect.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionCompositeEffect.Get())
                 : null;
        }

        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionCompositeEffect* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionCompositeEffectProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // The queried reference is released when the method returns.
            using var pDCompositionCompositeEffect = default(ComPtr<IDCompositionCompositeEffect>);

            // On success the pointer goes to a DCompositionCompositeEffectProxy over innerRef; on
            // failure the method returns null.
            return pUnknown->QueryInterface(__uuidof<IDCompositionCompositeEffect>(), (void**)pDCompositionCompositeEffect.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionCompositeEffect.Get(), proxyOptions)
                 : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionCompositeEffect self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionCompositeEffect self)
            {
                // Checked before the handle is usable, as in the other wrappers.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionCompositeEffect* pDCompositionCompositeEffect
            {
                // Borrowed pointer; no reference is added here, so none may be released by the
                // caller.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionCompositeEffect*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Prevents collection of the composite effect wrapper while the borrowed pointer
                // is still in use.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix

#pragma warning disable CA1711 // Identifiers should not have incorrect suffix
    /// <summary>
    /// Unlike the effect wrappers above, the clip wrapper derives directly from ComObjectRef and
    /// not from DCompositionFilterEffect.
    /// </summary>
    [ComObjectRefImpl<IDCompositionClip>]
    internal unsafe class DCompositionClip
        : ComObjectRef, ICompositionClip
    {
        /// <summary>
        /// Every COM interface begins with the IUnknown methods, so passing the clip pointer as
        /// IUnknown* to ComObjectRef is valid, and SelfHandle casts it back.
        /// </summary>
        public DCompositionClip(IDCompositionClip* pObject)
            : base((IUnknown*)pObject)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionClip? Create(IDCompositionClip* pObject)
        {
            return new DCompositionClip(pObject);
        }

        /// <summary>
        /// Queries for the clip interface; the result is null when the object is not a clip or the
        /// query fails.
        /// </summary>
        internal static DCompositionClip? TryCreate(IUnknown* pUnknown)
        {
            using var pDCompositionClip = default(ComPtr<IDCompositionClip>);

            return pUnknown->QueryInterface(__uuidof<IDCompositionClip>(), (void**)pDCompositionClip.GetAddressOf()).SUCCEEDED
                 ? Create(pDCompositionClip.Get())
                 : null;
        }

        internal static IObjectRefProxy? CreateProxy(IObjectRef innerRef, IDCompositionClip* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionClipProxy(innerRef, pObject, proxyOptions);
        }

        internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            // The temporary reference from QueryInterface is released at scope exit, after
            // CreateProxy has used the pointer.
            using var pDCompositionClip = default(ComPtr<IDCompositionClip>);

            return pUnknown->QueryInterface(__uuidof<IDCompositionClip>(), (void**)pDCompositionClip.GetAddressOf()).SUCCEEDED
                 ? CreateProxy(innerRef, pDCompositionClip.Get(), proxyOptions)
                 : null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionClip self;

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionClip self)
            {
                // Stops a handle from being created over a disposed clip wrapper.
                self.VerifyNotDisposed();

                this.self = self;
            }

            public IDCompositionClip* pDCompositionClip
            {
                // Cast from the IUnknown storage type back to the clip interface, with no added
                // reference.
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionClip*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the clip wrapper reachable until the handle is disposed, so the borrowed
                // pointer remains backed by a live wrapper throughout its use.
                GC.KeepAlive(self);
            }
        }
    }
#pragma warning restore CA1711 // Identifiers should not have incorrect suffix
}
