/*
 * Wraps a DirectComposition translate transform COM pointer as a managed
 * ICompositionTranslateTransform, derived from the 2D transform wrapper. It adds no operations of
 * its own: it supplies a typed SelfHandle, an AcquireSelfHandle that returns it, and factory
 * methods. The handle is made per call, checks disposal up front and keeps the wrapper reachable
 * until disposed. The Try factories query an IUnknown for the translate transform interface and
 * return null when the object lacks it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
// using PaintDotNet.DirectX;  (no such namespace here: it would hide the interop DirectX class and aliases that the other files name)
using PaintDotNet.Interop;
using PaintDotNet.Windows;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition;

[ComObjectRefImpl<IDCompositionTranslateTransform>]
internal class DCompositionTranslateTransform
    : DCompositionTransform,
      ICompositionTranslateTransform
{
    /// <summary>
    /// The translate transform interface extends the 2D transform interface, so the pointer is only
    /// retyped for the base constructor and keeps its address.
    /// </summary>
    public unsafe DCompositionTranslateTransform(IDCompositionTranslateTransform* pObject)
        : base((IDCompositionTransform*)pObject)
    {
    }

    /// <summary>
    /// Hides the inherited handle so that code in this class gets the pointer typed as the
    /// translate transform interface, with no cast at each use.
    /// </summary>
    protected new readonly ref struct SelfHandle
    {
        private readonly DCompositionTranslateTransform self;

        public unsafe IDCompositionTranslateTransform* pDCompositionTranslateTransform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDCompositionTranslateTransform*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DCompositionTranslateTransform self)
        {
            // Throws here, before the handle exists, if the wrapper has already been disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected new SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe DCompositionTranslateTransform Create(IDCompositionTranslateTransform* pObject) => new(pObject);

    internal static unsafe DCompositionTranslateTransform? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDCompositionTranslateTransform> pObject = default;

        // Whether or not the query succeeds, the using declaration releases the reference
        // QueryInterface added once the method returns. The new wrapper is created before that
        // release happens.
        return pUnknown->QueryInterface(__uuidof<IDCompositionTranslateTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionTranslateTransform* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DCompositionTranslateTransformProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDCompositionTranslateTransform> pObject = default;

        return pUnknown->QueryInterface(__uuidof<IDCompositionTranslateTransform>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
