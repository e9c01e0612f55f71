/*
 * Creates Direct2D device contexts that draw into CPU-side bitmaps, starting from an IBitmap, a
 * WIC bitmap pointer or raw pixel memory. Raw memory is wrapped in a WIC shared bitmap and handed
 * to the WIC path, which uses ID2D1Factory7's WIC render target when the factory exposes it and
 * otherwise wraps the pointer as an IBitmap for CreateBitmapDeviceContext. The FromBitmap paths
 * build the same bitmap-type properties at 96 DPI, and in them a null factory means the per-thread
 * factory.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Memory;
using PaintDotNet.Rendering;
using PaintDotNet.RenderingInterop.Direct2DInterop;
using PointerToolkit;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

using static TerraFX.Interop.Windows.Windows;

internal static partial class DeviceContext
{
    public static IDeviceContext FromRegion<TPixel>(RegionPtr<TPixel> region)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return FromRegion(null, region);
    }

    public static IDeviceContext FromBitmap(IBitmap bitmap)
    {
        return FromBitmap(null, bitmap);
    }

    public static IDeviceContext FromBitmap(IDirect2DFactory? factory, IBitmap bitmap)
    {
        using var eventScope = Systrace.BeginEvent("DeviceContext::FromBitmap(IBitmap)");

        var pixelFormat = bitmap.PixelFormat;

        // A bitmap that can supply its own device context for this factory and format returns that
        // one, and no new context is created.
        IBitmapDeviceContextSource? bitmapDeviceContextSource = BitmapDeviceContextSource.TryGet(bitmap);
        if (bitmapDeviceContextSource is not null)
        {
            if (bitmapDeviceContextSource.TryGetDeviceContextRef(factory, pixelFormat) is { } deviceContext)
            {
                return deviceContext;
            }
        }

        // The pixel format is split into a DXGI format and a Direct2D alpha mode.
        var devicePixelFormat = new DevicePixelFormat(pixelFormat.GetDxgiFormat(), pixelFormat.GetDirect2DAlphaMode());

        // 96 DPI on both axes makes one device-independent pixel equal one bitmap pixel.
        var properties = new DeviceContextProperties(
            DeviceContextType.Bitmap,
            devicePixelFormat,
            96f,
            96f,
            DeviceContextUsage.Default,
            DeviceFeatureLevel.Default);

        return (factory ?? Direct2DFactory.PerThread).CreateBitmapDeviceContext(bitmap, properties);
    }

    internal static unsafe IDeviceContext FromBitmap(IWICBitmap* pBitmap)
    {
        return FromBitmap(null, pBitmap);
    }

    internal static unsafe IDeviceContext FromBitmap(IDirect2DFactory? factory, IWICBitmap* pBitmap)
    {
        using var eventScope = Systrace.BeginEvent("DeviceContext::FromBitmap(IWICBitmap*)");

        var direct2DFactory = factory ?? Direct2DFactory.PerThread;

        HRESULT hr;

        PixelFormat pixelFormat;
        // The pixel format GUID is written straight into pixelFormat's storage.
        hr = pBitmap->GetPixelFormat((Guid*)&pixelFormat);
        hr.ThrowOnError();

        var devicePixelFormat = new DevicePixelFormat(pixelFormat.GetDxgiFormat(), pixelFormat.GetDirect2DAlphaMode());

        var properties = new DeviceContextProperties(
            DeviceContextType.Bitmap,
            devicePixelFormat,
            96f,
            96f,
            DeviceContextUsage.Default,
            DeviceFeatureLevel.Default);

        // Only a factory that exposes a COM object and answers for ID2D1Factory7 takes the
        // render-target path.
        using var directXFactoryRef = direct2DFactory.TryCastOrCreateRef<IComObjectRef>();

        // Released in the finally block on every exit, including the return from the render-target
        // path and any throw.
        ComPtr<ID2D1Factory7> spD2D1Factory7 = default;
        try
        {
            if (directXFactoryRef.HasRef
                && directXFactoryRef.Ref.TryGetInterface(&spD2D1Factory7))
            {
                using var spRenderTarget = default(ComPtr<ID2D1RenderTarget>);

                using var exceptionTunnel = new ExceptionTunnel();

                using (var eventScope1 = Systrace.BeginEvent("ID2D1Factory::CreateWicBitmapRenderTarget"))
                {
                    // The properties struct is passed as D2D1_RENDER_TARGET_PROPERTIES by
                    // reinterpreting its address.
                    hr = spD2D1Factory7.Get()->CreateWicBitmapRenderTarget(
                        pBitmap,
                        (D2D1_RENDER_TARGET_PROPERTIES*)&properties,
                        spRenderTarget.GetAddressOf());
                }

                exceptionTunnel.ThrowOnError(hr);

                return ComObjectRef.CreateRef<IDeviceContext>((ID2D1RenderTarget*)spRenderTarget).NotNull("ComObjectRef.CreateRef<IDeviceContext>(spRenderTarget)");
            }

            // There is no ID2D1Factory7, so we fall back to creating the device context
            // via IDirect2DFactory.CreateBitmapDeviceContext().

            using var bitmap = ComObjectRef.CreateRef<IBitmap>(pBitmap).NotNull("ComObjectRef.CreateRef<IBitmap>(pBitmap)");

            // The wrapping IBitmap is disposed when this method exits, after the device context
            // has been created from it.
            return direct2DFactory.CreateBitmapDeviceContext(bitmap, properties);
        }
        finally
        {
            spD2D1Factory7.Dispose();
        }
    }

    internal static unsafe IDeviceContext FromBitmap(void* pScan0, SizeInt32 size, int stride, in PixelFormat pixelFormat)
    {
        return FromBitmap(null, pScan0, size, stride, in pixelFormat);
    }

    internal static unsafe IDeviceContext FromBitmap(IDirect2DFactory? factory, void* pScan0, SizeInt32 size, int stride, in PixelFormat pixelFormat)
    {
        using var spWICBitmap = default(ComPtr<IWICBitmap>);

        Guid pixelFormatGuid = pixelFormat.Guid;

        // Bytes per pixel from bits per pixel, e.g. 32 bits gives 4; a negative bit count throws
        // OverflowException from the checked cast.
        uint dataSize = checked((uint)pixelFormat.GetBitsPerPixel() / 8);

        HRESULT hr = CWICSharedBitmap.CreateInstance(
            (IUnknown*)null,
            (uint)size.Width,
            (uint)size.Height,
            96.0,
            96.0,
            pixelFormatGuid,
            PtrOperators.__ptr((byte*)pScan0),
            (uint)stride,
            dataSize,
            __uuidof<IWICBitmap>(),
            (void**)spWICBitmap.GetAddressOf());

        // A failing HRESULT throws before the WIC bitmap pointer is used.
        hr.ThrowOnError();

        // spWICBitmap is released when the method exits, after FromBitmap has returned the device
        // context.
        var deviceContextRef = FromBitmap(factory, (IWICBitmap*)spWICBitmap);

        return deviceContextRef;
    }
}
