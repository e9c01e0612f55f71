/*
 * Exposes a native WIC bitmap as a pixel-typed IBitmap<TPixel>, with factories that build either a
 * direct wrapper or a WICBitmapProxy<TPixel> around an inner reference. Every factory path ends in
 * CheckSpeciesMatch before anything is constructed. The Try variants return null when
 * QueryInterface or that check fails, and the others throw InterfaceNotSupportedException instead.
 * Factories taking IUnknown first query for IWICBitmap and then follow the same path as those
 * given an IWICBitmap pointer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[SpeciesInterfaceImpl(typeof(IBitmap), typeof(IBitmap<>))]
internal partial class WICBitmap<TPixel>
    : WICBitmap,
      IBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public unsafe WICBitmap(IWICBitmap* pObject)
        : base(pObject)
    {
    }

    /// <summary>
    /// Takes the untyped lock from the base class and converts it with CastOrTransferRef, so
    /// callers get an IBitmapLock&lt;TPixel&gt; over the same locked region.
    /// </summary>
    public new IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        var result = base.Lock(rect, lockOptions);
        return result.CastOrTransferRef<IBitmapLock<TPixel>>();
    }

    internal new static unsafe WICBitmap<TPixel> Create(IWICBitmap* pObject)
    {
        // Behaves the same as CreateSpecies: it throws InterfaceNotSupportedException where
        // TryCreateSpecies would return null.
        return TryCreateSpecies(pObject) ?? throw new InterfaceNotSupportedException(typeof(IBitmap<TPixel>));
    }

    internal new static unsafe WICBitmap<TPixel> TryCreate(IUnknown* pUnknown)
    {
        using var pBitmap = new ComPtr<IWICBitmap>();

        // A failed query returns null rather than throwing, and the reference QueryInterface adds
        // is released when pBitmap's using scope ends.
        if (!pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IWICBitmap>(), (void**)pBitmap.GetAddressOf()).SUCCEEDED)
        {
            return null;
        }

        return TryCreateSpecies(pBitmap.Get());
    }

    internal new static unsafe WICBitmap<TPixel> CreateSpecies(IWICBitmap* pObject)
    {
        return TryCreateSpecies(pObject) ?? throw new InterfaceNotSupportedException(typeof(IBitmap<TPixel>));
    }

    internal new static unsafe WICBitmap<TPixel> TryCreateSpecies(IWICBitmap* pObject)
    {
        // This is the gate the non-proxy factories go through before a typed wrapper is built.
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new WICBitmap<TPixel>(pObject);
    }

    internal new static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateSpeciesProxy(innerRef, pObject, proxyOptions) ?? throw new InterfaceNotSupportedException(typeof(IBitmap<TPixel>));
    }

    internal new static unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pBitmap = new ComPtr<IWICBitmap>();

        if (!pUnknown->QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<IWICBitmap>(), (void**)pBitmap.GetAddressOf()).SUCCEEDED)
        {
            return null;
        }

        return TryCreateSpeciesProxy(innerRef, pBitmap.Get(), proxyOptions);
    }

    internal new static unsafe IObjectRefProxy TryCreateSpeciesProxy(IObjectRef innerRef, IWICBitmap* pObject, ObjectRefProxyOptions proxyOptions)
    {
        // Applies the same species check as TryCreateSpecies, but on success wraps innerRef in a
        // typed proxy instead of building a direct wrapper.
        if (!CheckSpeciesMatch(pObject))
        {
            return null;
        }

        return new WICBitmapProxy<TPixel>(innerRef, pObject, proxyOptions);
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        // The explicit IBitmapSource member passes buffer, stride, size and the optional source
        // rectangle unchanged to this object's CopyPixels.
        this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
