/*
 * Builds managed objects around native COM pointers for the imaging interfaces, and declares proxy
 * classes for the animation types. Every factory class overrides the same pair of methods.
 * TryCreateWrapper turns a raw IUnknown pointer into an IObjectRef, and TryCreateProxy wraps an
 * existing inner IObjectRef in an IObjectRefProxy. In each class both methods try the same
 * candidates in the same order. Where an interface has listed descendants, those are probed first
 * through ComObjectRef.TryCreateProxy2/TryCreateWrapper2, and the base interface's Create method
 * runs only when every probe returned null. The animation proxies release their inner reference
 * through ComObjectRefProxyHelper before their base class disposes.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Animation;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;
using System;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Hands both creation paths to WICBitmapSource and passes the caller's interfaceType through
    /// unchanged, so no probe list is kept here. Any selection by interface happens inside
    /// WICBitmapSource.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IBitmapSource__1_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// The result of WICBitmapSource.TryCreateSpeciatedProxy is returned as is; a null from it
        /// reaches the caller as "no proxy" and is not turned into an exception here.
        /// </summary>
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // The local starts as null so that the single guarded assignment below follows the
            // same first-non-null-wins pattern as the multi-candidate factories in this file.
            IObjectRefProxy? objectRefProxy = null;
            if (objectRefProxy is null)
            {
                objectRefProxy = WICBitmapSource.TryCreateSpeciatedProxy(innerRef, pUnknown, interfaceType, proxyOptions);
            }

            return objectRefProxy;
        }

        /// <summary>
        /// The wrapper path takes only the raw pointer and the requested type: there is no inner
        /// reference or proxy options, because the wrapper is the first managed object around the
        /// pointer.
        /// </summary>
        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            if (objectRef is null)
            {
                // interfaceType is forwarded here as well, so the wrapper and proxy paths give
                // WICBitmapSource the same input to choose from.
                objectRef = WICBitmapSource.TryCreateSpeciatedWrapper(pUnknown, interfaceType);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// Tries the two more specific color-context interfaces before falling back to the general one.
    /// The first non-null result wins, so the probe order decides which kind of object a pointer
    /// becomes.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IColorContext_Factory : ComObjectRefFactory
    {
        /// <summary>
        /// interfaceType is not read here: each probe names its own fixed type, and the fallback
        /// takes no type at all.
        /// </summary>
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Trace: if the Exif probe returns null and the profile probe returns a proxy, that
            // proxy is returned and CreateColorContextProxy is never called. If both probes return
            // null, the fallback supplies the result.
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IExifColorSpaceColorContext
            if (objectRefProxy is null)
            {
                // Probed first, so a pointer for which both specific probes would succeed still
                // yields the Exif-color-space result.
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IExifColorSpaceColorContext), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                // PaintDotNet.Imaging.IProfileColorContext
                if (objectRefProxy is null)
                {
                    // Reached only when the Exif probe produced nothing. The inner null test
                    // repeats the outer one, so its body runs exactly when the outer block is
                    // entered.
                    objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IProfileColorContext), proxyOptions);
                }
            }

            if (objectRefProxy is null)
            {
                // The general color-context proxy is the last resort, used only after both typed
                // probes came back null.
                objectRefProxy = ComObjectRef.CreateColorContextProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        /// <summary>
        /// Mirrors TryCreateProxy candidate for candidate. This keeps a pointer resolving to the
        /// same kind of object whether it is first wrapped or later proxied.
        /// </summary>
        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IExifColorSpaceColorContext
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IExifColorSpaceColorContext));
            }

            if (objectRef is null)
            {
                // PaintDotNet.Imaging.IProfileColorContext
                if (objectRef is null)
                {
                    objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IProfileColorContext));
                }
            }

            if (objectRef is null)
            {
                // The fallback wrapper is built from the pointer alone; it runs only when neither
                // typed wrapper probe succeeded.
                objectRef = ComObjectRef.CreateColorContextWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// Delegates to WICColorContext and passes interfaceType along. The IProfileColorContext
    /// factory near the end of this file makes the same calls, so any difference between the two
    /// results can come only from the arguments, such as interfaceType.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IExifColorSpaceColorContext_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IExifColorSpaceColorContext
            if (objectRefProxy is null)
            {
                // Whatever WICColorContext returns, null included, is the final result; no general
                // color-context fallback follows here, unlike in the IColorContext factory.
                objectRefProxy = WICColorContext.TryCreateSpeciatedProxy(innerRef, pUnknown, interfaceType, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IExifColorSpaceColorContext
            if (objectRef is null)
            {
                // Same delegation for the wrapper path. A null result is passed back to the caller
                // unchanged.
                objectRef = WICColorContext.TryCreateSpeciatedWrapper(pUnknown, interfaceType);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory: nothing is probed and interfaceType is ignored, so every request goes to
    /// the one Create method for this interface.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IFastMetadataEncoder_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // There is no fallback after this call; the value it returns, whatever it is, goes
            // straight back.
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateFastMetadataEncoderProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            // The wrapper is made from the pointer alone, without an inner reference or options.
            IObjectRef? objectRef = ComObjectRef.CreateFastMetadataEncoderWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory with no probes. IFormatConverterInfo is also one of the probe targets in
    /// the IImagingComponentInfo factory below.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IFormatConverterInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // interfaceType is unused; the proxy depends only on the inner reference, the pointer
            // and the options.
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateFormatConverterInfoProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateFormatConverterInfoWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. Proxy and wrapper each come from a single ComObjectRef Create call for
    /// this interface, with nothing tried first.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IImagingComponentFactory_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateImagingComponentFactoryProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateImagingComponentFactoryWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// The widest probe chain in this file: four specific info interfaces are tried in a fixed
    /// order before the general component-info object. Putting a new candidate ahead of an existing
    /// one changes the result for any pointer that both probes accept.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IImagingComponentInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Trace: a pointer that IBitmapCodecInfo rejects but IFormatConverterInfo accepts
            // stops at the second probe. The metadata-handler and pixel-format probes and the
            // general fallback are then skipped.
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IBitmapCodecInfo
            if (objectRefProxy is null)
            {
                // First candidate, so it takes precedence over the three that follow whenever it
                // succeeds.
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IBitmapCodecInfo), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                // PaintDotNet.Imaging.IFormatConverterInfo
                if (objectRefProxy is null)
                {
                    objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IFormatConverterInfo), proxyOptions);
                }
            }

            if (objectRefProxy is null)
            {
                // PaintDotNet.Imaging.IMetadataHandlerInfo
                if (objectRefProxy is null)
                {
                    objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataHandlerInfo), proxyOptions);
                }
            }

            if (objectRefProxy is null)
            {
                // PaintDotNet.Imaging.IPixelFormatInfo
                if (objectRefProxy is null)
                {
                    // Last typed probe, reached only when the codec, converter and
                    // metadata-handler probes all returned null.
                    objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IPixelFormatInfo), proxyOptions);
                }
            }

            if (objectRefProxy is null)
            {
                // The general fallback, reached only when all four typed probes returned null.
                objectRefProxy = ComObjectRef.CreateImagingComponentInfoProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        /// <summary>
        /// Same four candidates in the same order as TryCreateProxy. A candidate added to one
        /// method belongs in the other at the same position, or the two paths would disagree.
        /// </summary>
        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IBitmapCodecInfo
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IBitmapCodecInfo));
            }

            if (objectRef is null)
            {
                // PaintDotNet.Imaging.IFormatConverterInfo
                if (objectRef is null)
                {
                    objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IFormatConverterInfo));
                }
            }

            if (objectRef is null)
            {
                // PaintDotNet.Imaging.IMetadataHandlerInfo
                if (objectRef is null)
                {
                    objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataHandlerInfo));
                }
            }

            if (objectRef is null)
            {
                // PaintDotNet.Imaging.IPixelFormatInfo
                if (objectRef is null)
                {
                    objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IPixelFormatInfo));
                }
            }

            if (objectRef is null)
            {
                // The wrapper fallback after every typed wrapper probe has failed.
                objectRef = ComObjectRef.CreateImagingComponentInfoWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory with no probes. interfaceType has no effect in either method.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IImagingFactory_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // Any value from this Create call, null included, is returned without a fallback.
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateImagingFactoryProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateImagingFactoryWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// Probes the writer interface before settling on the reader. A pointer that the writer probe
    /// accepts therefore becomes a writer object even when the reader was requested.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataBlockReader_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IMetadataBlockWriter
            if (objectRefProxy is null)
            {
                // interfaceType is not consulted; the writer type is fixed here.
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataBlockWriter), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                // The reader proxy is the fallback, used only when the writer probe returned null.
                objectRefProxy = ComObjectRef.CreateMetadataBlockReaderProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            // Same writer-then-reader order as the proxy path.
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IMetadataBlockWriter
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataBlockWriter));
            }

            if (objectRef is null)
            {
                objectRef = ComObjectRef.CreateMetadataBlockReaderWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. Its interface is also the first probe target in the IMetadataBlockReader
    /// factory above.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataBlockWriter_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            // No probes run before this call, and no fallback follows it.
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataBlockWriterProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataBlockWriterWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. IMetadataHandlerInfo is also the third probe target in the
    /// IImagingComponentInfo factory.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataHandlerInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataHandlerInfoProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataHandlerInfoWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// Same writer-before-reader order as the block-reader factory: the IMetadataQueryWriter probe
    /// is tried first, and the query-reader objects serve as the fallback.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataQueryReader_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IMetadataQueryWriter
            if (objectRefProxy is null)
            {
                // A non-null writer proxy ends the method; the reader fallback below is skipped.
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryWriter), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                objectRefProxy = ComObjectRef.CreateMetadataQueryReaderProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IMetadataQueryWriter
            if (objectRef is null)
            {
                // The wrapper path probes the writer first too, so both paths agree for the same
                // pointer.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataQueryWriter));
            }

            if (objectRef is null)
            {
                objectRef = ComObjectRef.CreateMetadataQueryReaderWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. Its interface is also the probe target in the IMetadataQueryReader factory
    /// above.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataQueryWriter_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataQueryWriterProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataQueryWriterWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// Writer probe first, reader fallback second, the same order as the other reader factories in
    /// this file.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataReader_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IMetadataWriter
            if (objectRefProxy is null)
            {
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IMetadataWriter), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                // Reached only when the IMetadataWriter probe returned null.
                objectRefProxy = ComObjectRef.CreateMetadataReaderProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IMetadataWriter
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IMetadataWriter));
            }

            if (objectRef is null)
            {
                objectRef = ComObjectRef.CreateMetadataReaderWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory for the reader-info interface, with no probes and no use of interfaceType.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataReaderInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataReaderInfoProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataReaderInfoWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. IMetadataWriter is also the probe target in the IMetadataReader factory
    /// above.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataWriter_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataWriterProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataWriterWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory for the writer-info interface. Each method makes one Create call, and its
    /// result is returned unchanged.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IMetadataWriterInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreateMetadataWriterInfoProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreateMetadataWriterInfoWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory for palettes. interfaceType is ignored in both methods.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IPalette_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreatePaletteProxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreatePaletteWrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// The numbered successor interface is probed before the base one, so a pointer that the
    /// IPixelFormatInfo2 probe accepts becomes that kind of object.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IPixelFormatInfo_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IPixelFormatInfo2
            if (objectRefProxy is null)
            {
                objectRefProxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(PaintDotNet.Imaging.IPixelFormatInfo2), proxyOptions);
            }

            if (objectRefProxy is null)
            {
                // Base pixel-format proxy, used only when the IPixelFormatInfo2 probe returned
                // null.
                objectRefProxy = ComObjectRef.CreatePixelFormatInfoProxy(innerRef, pUnknown, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IPixelFormatInfo2
            if (objectRef is null)
            {
                // Wrapper probe in the same order as the proxy path.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(PaintDotNet.Imaging.IPixelFormatInfo2));
            }

            if (objectRef is null)
            {
                objectRef = ComObjectRef.CreatePixelFormatInfoWrapper(pUnknown);
            }

            return objectRef;
        }
    }
    /// <summary>
    /// A direct factory. IPixelFormatInfo2 is also the probe target in the IPixelFormatInfo factory
    /// above.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IPixelFormatInfo2_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = ComObjectRef.CreatePixelFormatInfo2Proxy(innerRef, pUnknown, proxyOptions);


            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = ComObjectRef.CreatePixelFormatInfo2Wrapper(pUnknown);


            return objectRef;
        }
    }
    /// <summary>
    /// Shares the WICColorContext routines with the IExifColorSpaceColorContext factory, and passes
    /// interfaceType through so the callee receives the requested type.
    /// </summary>
    public sealed class PaintDotNet_Imaging_IProfileColorContext_Factory : ComObjectRefFactory
    {
        public sealed unsafe override IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            Type interfaceType,
            ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy? objectRefProxy = null;
            // PaintDotNet.Imaging.IProfileColorContext
            if (objectRefProxy is null)
            {
                // No general color-context fallback follows, so a null from WICColorContext is the
                // final answer.
                objectRefProxy = WICColorContext.TryCreateSpeciatedProxy(innerRef, pUnknown, interfaceType, proxyOptions);
            }

            return objectRefProxy;
        }

        public sealed unsafe override IObjectRef? TryCreateWrapper(
            IUnknown* pUnknown,
            Type interfaceType)
        {
            IObjectRef? objectRef = null;
            // PaintDotNet.Imaging.IProfileColorContext
            if (objectRef is null)
            {
                // The wrapper path uses the same routine and returns its result directly.
                objectRef = WICColorContext.TryCreateSpeciatedWrapper(pUnknown, interfaceType);
            }

            return objectRef;
        }
    }

    /// <summary>
    /// Adds IObjectRefProxy behaviour to the UIAInterpolator base class: it holds an inner
    /// reference and the options for tearing it down, and releases them ahead of the base class's
    /// own disposal.
    /// </summary>
    internal sealed unsafe class AnimationInterpolatorProxy : PaintDotNet.SystemLayer.Native.arm64.Animation.UIAInterpolator, IObjectRefProxy
    {
        /// <summary>
        /// Cleared once the proxy has been torn down, so InnerRef reads null after disposal, and a
        /// later dispose finds nothing to release.
        /// </summary>
        private IObjectRef? m_innerRef;
        /// <summary>
        /// Handed to ComObjectRefProxyHelper.OnDispose together with the inner reference, so it
        /// must hold the options that belong to that reference.
        /// </summary>
        private ObjectRefProxyOptions m_proxyOptions;

        /// <summary>
        /// Exposes the inner reference without transferring it; the proxy still releases it on
        /// dispose.
        /// </summary>
        public IObjectRef? InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        /// <summary>
        /// The null test makes this run at most once per successful teardown: a second Dispose
        /// skips the helper. The field is cleared only after the helper returns, so if the helper
        /// throws, the reference stays set.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Both branches follow the same order: this proxy's teardown first, then the base class.
        /// The finally block makes base.Dispose run with the same flag even when OnDispose throws.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(disposing: true);
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnDispose(disposing: false);
                }
                finally
                {
                    // The finalizer-style path still reaches the base class even if releasing the
                    // inner reference fails.
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Same structure as AnimationInterpolatorProxy, with UIAManager as the base class.
    /// </summary>
    internal sealed unsafe class AnimationManagerProxy : PaintDotNet.SystemLayer.Native.arm64.Animation.UIAManager, IObjectRefProxy
    {
        /// <summary>
        /// Nulled after a successful teardown, which also makes InnerRef report null.
        /// </summary>
        private IObjectRef? m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef? InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        /// <summary>
        /// Calls the helper only while an inner reference is held, so repeated disposal does not
        /// release twice.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Proxy teardown runs before the base class, and the finally blocks guarantee the base
        /// call for both values of the flag.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(disposing: true);
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnDispose(disposing: false);
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Same proxy structure as the other animation proxies, with UIAStoryboard as the base class.
    /// </summary>
    internal sealed unsafe class AnimationStoryboardProxy : PaintDotNet.SystemLayer.Native.arm64.Animation.UIAStoryboard, IObjectRefProxy
    {
        /// <summary>
        /// Holds the reference that OnDispose releases; it reads null once teardown has completed.
        /// </summary>
        private IObjectRef? m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef? InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        /// <summary>
        /// Guarded by the null test so that only the first successful dispose reaches
        /// ComObjectRefProxyHelper.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Own teardown, then base.Dispose in a finally block, with the disposing flag passed
        /// unchanged to both.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(disposing: true);
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnDispose(disposing: false);
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Same proxy structure over UIATimer.
    /// </summary>
    internal sealed unsafe class AnimationTimerProxy : PaintDotNet.SystemLayer.Native.arm64.Animation.UIATimer, IObjectRefProxy
    {
        /// <summary>
        /// Cleared after the helper has run, which ends the proxy's link to the inner reference.
        /// </summary>
        private IObjectRef? m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef? InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        /// <summary>
        /// The early null test turns repeated Dispose calls into no-ops for this class's own state.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// The finally blocks ensure that UIATimer's disposal still runs if releasing the inner
        /// reference throws.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(disposing: true);
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnDispose(disposing: false);
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }

    /// <summary>
    /// Same proxy structure over UIATransition.
    /// </summary>
    internal sealed unsafe class AnimationTransitionProxy : PaintDotNet.SystemLayer.Native.arm64.Animation.UIATransition, IObjectRefProxy
    {
        /// <summary>
        /// Holds the reference released during dispose; InnerRef returns null once it has been
        /// released.
        /// </summary>
        private IObjectRef? m_innerRef;
        private ObjectRefProxyOptions m_proxyOptions;

        public IObjectRef? InnerRef
        {
            get
            {
                return m_innerRef;
            }
        }

        /// <summary>
        /// Releases the inner reference through the shared helper only once, then drops it.
        /// </summary>
        private void OnDispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (m_innerRef is not null)
            {
                ComObjectRefProxyHelper.OnDispose(this, m_innerRef, m_proxyOptions, disposing);
                m_innerRef = null;
            }
        }

        /// <summary>
        /// Releases the proxy's inner reference before the UIATransition base disposes, keeping the
        /// same order as the other animation proxies.
        /// </summary>
        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    OnDispose(disposing: true);
                }
                finally
                {
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                try
                {
                    OnDispose(disposing: false);
                }
                finally
                {
                    base.Dispose(disposing: false);
                }
            }
        }
    }
}
