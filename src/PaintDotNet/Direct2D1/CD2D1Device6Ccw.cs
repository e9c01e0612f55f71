/*
 * Exposes a managed IDevice to native code as a Direct2D ID2D1Device6 COM interface. Each native
 * method fetches the wrapped object through GetObject and converts enums and integer widths
 * between the native and managed forms. Any exception is caught, stored through ExceptionTunnel,
 * and turned into an HRESULT or a fallback value, so nothing managed is thrown back across the
 * native boundary. Every CreateDeviceContext overload funnels into one generic helper, which hands
 * out the new context under the requested interface pointer type. A module initializer registers
 * the wrapper factory with its primary interface ID and the older device and resource interface
 * IDs.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Device6, IDevice>]
internal unsafe partial struct CD2D1Device6Ccw
    : ID2D1Device6.Interface,
      IComCallableWrapper<IDevice>,
      IComGetObject<IDevice>
{
    public void GetFactory(ID2D1Factory** factory)
    {
        CD2D1ResourceCcw.GetFactoryImpl(ref this, factory);
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext** deviceContext)
    {
        return CreateDeviceContextImpl(options, deviceContext);
    }

    /// <summary>
    /// The type parameter only chooses which interface pointer type is written out. The managed
    /// context is disposed when the using scope ends, so the caller keeps only what GetIUnknown
    /// writes into the out pointer.
    /// </summary>
    private HRESULT CreateDeviceContextImpl<TDeviceContext>(D2D1_DEVICE_CONTEXT_OPTIONS options, TDeviceContext** deviceContext)
        where TDeviceContext: unmanaged, IUnknown.Interface
    {
        try
        {
            // The out pointer is cleared before any work, so if creation or the interface lookup
            // throws, the caller sees null rather than whatever it passed in.
            Validate.IsNotNull(deviceContext);
            *deviceContext = null;

            using var dc = GetObject().CreateDeviceContext((DeviceContextOptions)options);
            ComObject.GetIUnknown(dc, deviceContext).ThrowOnError();

            return S.S_OK;
        }
        catch (Exception ex)
        {
            // The exception is parked in the tunnel for later retrieval, and its HResult becomes
            // the native return code.
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT CreatePrintControl(IWICImagingFactory* wicFactory, IPrintDocumentPackageTarget* documentTarget, D2D1_PRINT_CONTROL_PROPERTIES* printControlProperties, ID2D1PrintControl** printControl)
    {
        if (printControl != null)
        {
            *printControl = null;
        }

        // Print controls are not provided: the output is nulled when a pointer is given, and
        // E_NOTIMPL is returned in every case.
        return E.E_NOTIMPL;
    }

    public void SetMaximumTextureMemory(ulong maximumInBytes)
    {
        try
        {
            // The conversion is checked. A request of 2^63 bytes or more exceeds long.MaxValue and
            // throws OverflowException, which is tunneled, so the managed setter is never called.
            GetObject().MaximumTextureMemory = checked((long)maximumInBytes);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public ulong GetMaximumTextureMemory()
    {
        try
        {
            // A negative managed limit makes the checked cast to ulong throw, and the caller then
            // receives 0.
            return checked((ulong)GetObject().MaximumTextureMemory);
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return 0;
        }
    }

    public void ClearResources(uint millisecondsSinceUse)
    {
        try
        {
            // A millisecondsSinceUse above int.MaxValue, such as uint.MaxValue (4294967295),
            // overflows the checked cast and is tunneled instead of reaching ClearResources.
            GetObject().ClearResources(checked((int)millisecondsSinceUse));
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public D2D1_RENDERING_PRIORITY GetRenderingPriority()
    {
        try
        {
            return (D2D1_RENDERING_PRIORITY)GetObject().RenderingPriority;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            // On failure, normal priority is reported as the fallback value.
            return D2D1_RENDERING_PRIORITY.D2D1_RENDERING_PRIORITY_NORMAL;
        }
    }

    public void SetRenderingPriority(D2D1_RENDERING_PRIORITY renderingPriority)
    {
        try
        {
            GetObject().RenderingPriority = (RenderingPriority)renderingPriority;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext1** deviceContext1)
    {
        return CreateDeviceContextImpl(options, deviceContext1);
    }

    /// <summary>
    /// The numbered private variants route to the same generic helper as the public overloads, with
    /// the same pointer type.
    /// </summary>
    private HRESULT CreateDeviceContext1(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext1** deviceContext1)
    {
        return CreateDeviceContextImpl(options, deviceContext1);
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext2** deviceContext2)
    {
        return CreateDeviceContextImpl(options, deviceContext2);
    }

    private HRESULT CreateDeviceContext2(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext2** deviceContext2)
    {
        return CreateDeviceContextImpl(options, deviceContext2);
    }

    public void FlushDeviceContexts(ID2D1Bitmap* bitmap)
    {
    }

    public HRESULT GetDxgiDevice(IDXGIDevice** dxgiDevice)
    {
        try
        {
            Validate.IsNotNull(dxgiDevice);
            *dxgiDevice = null;

            // On success, the HRESULT from GetIUnknown is returned unchanged instead of a fixed
            // S_OK.
            var result = ComObject.GetIUnknown(GetObject().DxgiDevice, dxgiDevice);
            result.ThrowOnError();

            return result;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext3** deviceContext3)
    {
        return CreateDeviceContextImpl(options, deviceContext3);
    }

    private HRESULT CreateDeviceContext3(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext3** deviceContext3)
    {
        return CreateDeviceContextImpl(options, deviceContext3);
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext4** deviceContext4)
    {
        return CreateDeviceContextImpl(options, deviceContext4);
    }

    private HRESULT CreateDeviceContext4(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext4** deviceContext4)
    {
        return CreateDeviceContextImpl(options, deviceContext4);
    }

    public void SetMaximumColorGlyphCacheMemory(ulong maximumInBytes)
    {
    }

    public ulong GetMaximumColorGlyphCacheMemory()
    {
        return 0;
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext5** deviceContext5)
    {
        return CreateDeviceContextImpl(options, deviceContext5);
    }

    private HRESULT CreateDeviceContext5(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext5** deviceContext5)
    {
        return CreateDeviceContextImpl(options, deviceContext5);
    }

    public HRESULT CreateDeviceContext(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext6** deviceContext6)
    {
        return CreateDeviceContextImpl(options, deviceContext6);
    }

    private HRESULT CreateDeviceContext6(D2D1_DEVICE_CONTEXT_OPTIONS options, ID2D1DeviceContext6** deviceContext6)
    {
        return CreateDeviceContextImpl(options, deviceContext6);
    }

    /// <summary>
    /// The module initializer runs this registration when the module is initialized, so the factory
    /// is in place before any wrapper is requested.
    /// </summary>
    [ModuleInitializer]
    internal static void Register() {
        // Registers ID2D1Device6 as the primary interface ID, with ID2D1Device5 down to
        // ID2D1Device and ID2D1Resource as additional IDs tied to the same wrapper.
        ComObject.RegisterCcwFactory<CD2D1Device6Ccw, IDevice>(
            __uuidof<ID2D1Device6>(),
            [
                __uuidof<ID2D1Device5>(),
                __uuidof<ID2D1Device4>(),
                __uuidof<ID2D1Device3>(),
                __uuidof<ID2D1Device2>(),
                __uuidof<ID2D1Device1>(),
                __uuidof<ID2D1Device>(),
                __uuidof<ID2D1Resource>()
            ]
        );
    }
}
