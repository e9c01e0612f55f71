/*
 * Resolves a raw COM IUnknown pointer into a managed proxy or wrapper typed as one of ten imaging
 * interfaces, covering decoders, encoders, frame encoders, bitmap sources and locks, color
 * contexts, component info, the factory, metadata readers and palettes. Each override hands the
 * candidate types one at a time, in a fixed alphabetical order, to a ComObjectRef helper and
 * returns the first non-null result. The class holds no fields, so the two methods are independent
 * and may be called in any order.
 */
namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed class PaintDotNet_Imaging_IImagingObject_Factory
        : ComObjectRefFactory
    {
        /// <summary>
        /// Order matters here because IBitmapDecoder through IBitmapLock are tried before
        /// IBitmapSource. A pointer that could yield proxies for both IBitmapLock and IBitmapSource
        /// therefore returns the IBitmapLock one. innerRef and proxyOptions pass straight through
        /// to every attempt, and if all ten attempts miss, the result is null.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, global::TerraFX.Interop.Windows.IUnknown* pUnknown, System.Type interfaceType, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoder), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoder), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapFrameEncode), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IColorContext), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IImagingComponentInfo), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IImagingFactory), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryReader), proxyOptions)
                ?? ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IPalette), proxyOptions);
        }

        /// <summary>
        /// Tries the same ten types in the same order as TryCreateProxy but takes only the pointer.
        /// A type added to one chain without the other would be reachable through only one path.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef TryCreateWrapper(global::TerraFX.Interop.Windows.IUnknown* pUnknown, System.Type interfaceType)
        {
            return ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapDecoder))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapEncoder))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapFrameEncode))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IColorContext))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IImagingComponentInfo))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IImagingFactory))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryReader))
                ?? ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IPalette));
        }
    }
}
