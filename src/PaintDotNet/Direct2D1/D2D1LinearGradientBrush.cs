/*
 * Wraps a native Direct2D linear gradient brush and exposes its start point, end point and
 * gradient stop collection. Each member first gets a SelfHandle, which calls VerifyNotDisposed and
 * then hands out the native pointer. Disposing the handle calls GC.KeepAlive, so the wrapper stays
 * reachable until the native call ends. Static factories build either the wrapper or a proxy from
 * a typed pointer or from an IUnknown pointer.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Direct2D1.Primitives;
using PaintDotNet.Direct2D1.Styles;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using D2D1 = TerraFX.Interop.DirectX.D2D1;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1LinearGradientBrush>]
internal class D2D1LinearGradientBrush
    : D2D1GradientBrush,
      ILinearGradientBrush,
      IGradientBrush,
      IDeviceBrush,
      IDirect2DResource,
      IObjectRef,
      IDisposable,
      IIsDisposed,
      IFactoryProperty,
      IInternalImpl
{
    /// <summary>
    /// ID2D1LinearGradientBrush derives from ID2D1Brush in the Direct2D interface hierarchy, so the
    /// same pointer value is valid when passed up as the base type.
    /// </summary>
    public unsafe D2D1LinearGradientBrush(ID2D1LinearGradientBrush* pObject)
        : base((ID2D1Brush*)pObject)
    {
    }

    public unsafe Point2Float StartPoint
    {
        get
        {
            // The using scope covers the native call, so the wrapper cannot be collected while the
            // pointer obtained from it is in use.
            using var self = AcquireSelfHandle();

            // BitCast reinterprets the bits of the native point as the managed point, which
            // requires both types to have the same size.
            return Unsafe.BitCast<D2D_POINT_2F, Point2Float>(self.pD2D1LinearGradientBrush->GetStartPoint());
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1LinearGradientBrush->SetStartPoint(Unsafe.BitCast<Point2Float, D2D_POINT_2F>(value));
        }
    }

    public unsafe Point2Float EndPoint
    {
        get
        {
            using var self = AcquireSelfHandle();

            return Unsafe.BitCast<D2D_POINT_2F, Point2Float>(self.pD2D1LinearGradientBrush->GetEndPoint());
        }

        set
        {
            using var self = AcquireSelfHandle();

            self.pD2D1LinearGradientBrush->SetEndPoint(Unsafe.BitCast<Point2Float, D2D_POINT_2F>(value));
        }
    }

    protected override unsafe void GetGradientStopCollection(ID2D1GradientStopCollection** ppGradientStopCollection)
    {
        using var self = AcquireSelfHandle();

        // As usual for a COM out parameter, the interface pointer written to
        // ppGradientStopCollection carries a reference that the caller must release.
        self.pD2D1LinearGradientBrush->GetGradientStopCollection(ppGradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D2D1LinearGradientBrush Create(ID2D1LinearGradientBrush* pObject) => new(pObject);

    /// <summary>
    /// The QueryInterface result decides the outcome: on success the wrapper is built from the
    /// queried pointer, and on failure the method returns null. In both cases the ComPtr releases
    /// whatever it holds when the method returns.
    /// </summary>
    internal static unsafe D2D1LinearGradientBrush? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1LinearGradientBrush> imaging = default;

        return pUnknown->QueryInterface(__uuidof<ID2D1LinearGradientBrush>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? Create(imaging.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1LinearGradientBrush* pObject, ObjectRefProxyOptions proxyOptions)
        => new Proxies.D2D1LinearGradientBrushProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1LinearGradientBrush> imaging = default;

        return pUnknown->QueryInterface(__uuidof<ID2D1LinearGradientBrush>(), (void**)imaging.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, imaging.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly D2D1LinearGradientBrush self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1LinearGradientBrush self)
        {
            self.VerifyNotDisposed();

            this.self = self;
        }

        public unsafe ID2D1LinearGradientBrush* pD2D1LinearGradientBrush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1LinearGradientBrush*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
