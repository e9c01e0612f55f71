/*
 * Wraps a native Direct2D brush, exposing its opacity and its 3x2 transform matrix as managed
 * properties. Each accessor acquires a SelfHandle, which rejects a disposed wrapper and yields the
 * raw interface pointer, then calls the matching native method directly without entering the
 * factory lock. Static helpers wrap an existing pointer, or query an unknown object for the brush
 * interface and return null when it is absent; a parallel pair builds proxy objects instead.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<ID2D1Brush>]
internal class D2D1Brush
    : D2D1Resource,
      IDeviceBrush
{
    /// <inheritdoc cref="D2D1Resource.D2D1Resource(ID2D1Resource*)"/>
    public unsafe D2D1Brush(ID2D1Brush* pObject)
        : base((ID2D1Resource*)pObject)
    {
    }

    /// <inheritdoc/>
    public unsafe float Opacity
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            return selfHandle.pD2D1Brush->GetOpacity();
        }

        set
        {
            using var selfHandle = AcquireSelfHandle();

            selfHandle.pD2D1Brush->SetOpacity(value);
        }
    }

    /// <inheritdoc/>
    public unsafe Matrix3x2Float Transform
    {
        get
        {
            using var selfHandle = AcquireSelfHandle();

            // The native call fills this stack matrix, which is then reinterpreted bit for bit as
            // Matrix3x2Float; Unsafe.BitCast requires both types to have the same size.
            D2D_MATRIX_3X2_F transform;
            selfHandle.pD2D1Brush->GetTransform(&transform);
            return Unsafe.BitCast<D2D_MATRIX_3X2_F, Matrix3x2Float>(transform);
        }

        set
        {
            using var selfHandle = AcquireSelfHandle();

            // Taking the address of value is allowed because a parameter is a fixed local
            // variable; the pointer cast reinterprets the managed matrix as the native layout.
            selfHandle.pD2D1Brush->SetTransform((D2D_MATRIX_3X2_F*)&value);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <devdoc>
    /// This constructor is the designated way to get a new instance.
    ///
    /// This object takes ownership of pObject. The caller should Dispose() it, not Release() it.
    /// </devdoc>
    internal static unsafe D2D1Brush Create(ID2D1Brush* pObject) => new(pObject);

    /// <devdoc>
    /// This method ensures the given object is the correct version.
    /// It will return the new instance if pUnknown is the correct type, or null if it is not.
    /// </devdoc>
    internal static unsafe D2D1Brush? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Brush> pObject = default;

        {
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1Brush>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? Create(pObject.Get()) : null;
        }
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, ID2D1Brush* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.D2D1BrushProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Brush> pObject = default;

        {
            // When QueryInterface fails no proxy is built and the caller receives null.
            HRESULT hr = pUnknown->QueryInterface(Windows.__uuidof<ID2D1Brush>(), (void**)pObject.GetAddressOf());
            return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
        }
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D2D1Brush self;

        public unsafe ID2D1Brush* pD2D1Brush
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Brush*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D2D1Brush self)
        {
            // Checking disposal once here lets every accessor that acquires a handle fail early
            // instead of calling through the pointer of a disposed wrapper.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }
}
