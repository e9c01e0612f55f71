/*
 * Wraps a native Direct2D radial gradient brush, exposing its center, gradient origin offset and
 * both radii as read/write properties. Each accessor takes a SelfHandle, which checks the wrapper
 * is not disposed and keeps it reachable, then calls the matching native getter or setter
 * directly; unlike the properties wrapper, no factory lock is taken here. Points cross the
 * boundary with Unsafe.BitCast, and static Create, TryCreate and proxy factories build wrappers
 * from raw COM pointers.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComObjectRefImpl<ID2D1RadialGradientBrush>]
internal class D2D1RadialGradientBrush
    : D2D1GradientBrush,
    IRadialGradientBrush
{
    public unsafe D2D1RadialGradientBrush(ID2D1RadialGradientBrush* pObject)
        : base((ID2D1Brush*)pObject)
    {
    }

    public unsafe Point2Float Center
    {
        get
        {
            using var recursionCount = AcquireSelfHandle();
            // BitCast reinterprets the native point's bits as a Point2Float and throws
            // NotSupportedException if the two types differ in size.
            return Unsafe.BitCast<D2D_POINT_2F, Point2Float>(recursionCount.pD2D1RadialGradientBrush->GetCenter());
        }

        set
        {
            using var recursionCount = AcquireSelfHandle();
            // The managed point is reinterpreted bit for bit into the native struct before the
            // setter is called.
            recursionCount.pD2D1RadialGradientBrush->SetCenter(Unsafe.BitCast<Point2Float, D2D_POINT_2F>(value));
        }
    }

    public unsafe Point2Float GradientOriginOffset
    {
        get
        {
            using var recursionCount = AcquireSelfHandle();
            return Unsafe.BitCast<D2D_POINT_2F, Point2Float>(recursionCount.pD2D1RadialGradientBrush->GetGradientOriginOffset());
        }

        set
        {
            using var recursionCount = AcquireSelfHandle();
            recursionCount.pD2D1RadialGradientBrush->SetGradientOriginOffset(Unsafe.BitCast<Point2Float, D2D_POINT_2F>(value));
        }
    }

    public unsafe float RadiusX
    {
        get
        {
            using var recursionCount = AcquireSelfHandle();
            return recursionCount.pD2D1RadialGradientBrush->GetRadiusX();
        }

        set
        {
            using var recursionCount = AcquireSelfHandle();
            // The value is passed through unchanged; no range check is made on this side.
            recursionCount.pD2D1RadialGradientBrush->SetRadiusX(value);
        }
    }

    public unsafe float RadiusY
    {
        get
        {
            using var recursionCount = AcquireSelfHandle();
            return recursionCount.pD2D1RadialGradientBrush->GetRadiusY();
        }

        set
        {
            using var recursionCount = AcquireSelfHandle();
            recursionCount.pD2D1RadialGradientBrush->SetRadiusY(value);
        }
    }

    /// <summary>
    /// Supplies the base gradient brush with the native stop collection, written into the caller's
    /// pointer.
    /// </summary>
    protected override unsafe void GetGradientStopCollection(ID2D1GradientStopCollection** ppGradientStopCollection)
    {
        using var recursionCount = AcquireSelfHandle();
        recursionCount.pD2D1RadialGradientBrush->GetGradientStopCollection(ppGradientStopCollection);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe D2D1RadialGradientBrush Create(ID2D1RadialGradientBrush* pObject)
        => new D2D1RadialGradientBrush(pObject);

    internal static unsafe D2D1RadialGradientBrush? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1RadialGradientBrush> spObject = default;
        // Returns null when the object is not a radial gradient brush; spObject's reference is
        // released when the method returns.
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1RadialGradientBrush>(), spObject.GetVoidAddressOf());
        return hr.SUCCEEDED ? Create(spObject) : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1RadialGradientBrush* pObject, ObjectRefProxyOptions proxyOptions)
        => new Proxies.D2D1RadialGradientBrushProxy(innerRef, pObject, proxyOptions);

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1RadialGradientBrush> spObject = default;
        var hr = pUnknown->QueryInterface(__uuidof<ID2D1RadialGradientBrush>(), spObject.GetVoidAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, spObject, proxyOptions) : null;
    }

    /// <summary>
    /// Same pattern as the properties handle: a stack-only guard giving a non-AddRef'd pointer that
    /// is valid only while it lives.
    /// </summary>
    protected readonly ref struct SelfHandle
        : IDisposable
    {
        public unsafe ID2D1RadialGradientBrush* pD2D1RadialGradientBrush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1RadialGradientBrush*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1RadialGradientBrush self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the brush wrapper reachable until the native call that used its raw pointer
            // has returned.
            GC.KeepAlive(self);
        }

        private readonly D2D1RadialGradientBrush self;
    }
}
