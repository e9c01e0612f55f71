/*
 * Wraps a WIC bitmap lock COM pointer as a bitmap lock typed by pixel, so its buffer reads as
 * TPixel values. Creation runs through a species check first: the Try methods return null when the
 * check declines, while Create and CreateSpecies throw InterfaceNotSupportedException instead.
 * TryCreate and TryCreateProxy start from any IUnknown, query it for IWICBitmapLock, and then
 * follow the same check. The proxy methods return a WICBitmapLockProxy for an existing object
 * reference instead of a direct wrapper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Imaging;

[SpeciesInterfaceImpl(typeof(IBitmapLock), typeof(IBitmapLock<>))]
internal unsafe partial class WICBitmapLock<TPixel>(IWICBitmapLock* pObject)
    : WICBitmapLock(pObject), IBitmapLock<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    /// <summary>
    /// Only the base address is cast, with no conversion, so indexing assumes the locked data is
    /// laid out as TPixel.
    /// </summary>
    public new unsafe TPixel* Buffer => (TPixel*)base.Buffer;

    internal static unsafe WICBitmapLock<TPixel> Create(IWICBitmapLock* pObject)
    {
        return
            TryCreateSpecies(pObject)
            ?? throw new InterfaceNotSupportedException(typeof(IBitmapLock<TPixel>));
    }

    internal static unsafe WICBitmapLock<TPixel>? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IWICBitmapLock> pInterface = default;

        // pInterface owns the reference that QueryInterface adds and releases it when the method
        // exits, on either branch. A failed query yields null rather than an exception.
        return
            pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pInterface.GetAddressOf()).SUCCEEDED
                ? TryCreateSpecies(pInterface.Get())
                : null;
    }

    internal static unsafe WICBitmapLock<TPixel> CreateSpecies(IWICBitmapLock* pObject)
        => TryCreateSpecies(pObject) ?? throw new InterfaceNotSupportedException(typeof(IBitmapLock<TPixel>));

    internal static unsafe WICBitmapLock<TPixel>? TryCreateSpecies(
        IWICBitmapLock* pObject)
    {
        // The check is the only gate before construction, so a rejected lock never gets a TPixel
        // view of its buffer.
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new WICBitmapLock<TPixel>(pObject);
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IWICBitmapLock* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return
            TryCreateSpeciesProxy(innerRef, pObject, proxyOptions)
            ?? throw new InterfaceNotSupportedException(typeof(IBitmapLock<TPixel>));
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IWICBitmapLock> pInterface = default;

        return
            pUnknown->QueryInterface(__uuidof<IWICBitmapLock>(), (void**)pInterface.GetAddressOf()).SUCCEEDED
                ? TryCreateSpeciesProxy(innerRef, pInterface.Get(), proxyOptions)
                : null;
    }

    internal static unsafe IObjectRefProxy? TryCreateSpeciesProxy(
        IObjectRef innerRef,
        IWICBitmapLock* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new Proxies.WICBitmapLockProxy<TPixel>(innerRef, pObject, proxyOptions);
    }
}
