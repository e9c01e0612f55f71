/*
 * Maps a raw COM interface pointer to a managed wrapper, or to a proxy around an existing wrapper,
 * by forwarding to static TryCreate-style methods on WIC-named classes. Each class overrides
 * ComObjectRefFactory's two hooks: TryCreateWrapper builds a wrapper from pUnknown alone, and
 * TryCreateProxy builds one from an existing innerRef plus the same pointer and proxyOptions.
 * Where a class has several candidates, the calls are chained with the null-coalescing operator,
 * so the first non-null result wins and later candidates are never called. In every class shown,
 * the wrapper hook and the proxy hook try their candidates in the same order. Only the two
 * generic-species factories read interfaceType; the rest ignore it.
 */
using System;

namespace Internal
{

    /// <summary>
    /// Single-candidate factory: both hooks hand the pointer straight to WICBitmapFrameChainReader,
    /// and a null from the callee is returned unchanged to the caller as "no wrapper".
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapFrameChainReader_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// The cast only reinterprets the void* as a TerraFX IUnknown*; this method does no
        /// reference counting, interface query or null check of its own, so whatever the callee
        /// does with a mismatched or null pointer is what the caller sees.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            // interfaceType is not consulted, so the wrapper kind is fixed by this class
            // regardless of the type the caller asked for.
            return PaintDotNet.Imaging.WICBitmapFrameChainReader.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// innerRef is the already-built wrapper; it is passed through together with the same raw
        /// pointer and proxyOptions, so the proxy is built by the same class that would build the
        /// wrapper.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // The result is nullable, which lets a caller tell that no proxy could be made.
            return PaintDotNet.Imaging.WICBitmapFrameChainReader.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Same pass-through shape as the reader factory above, targeting WICBitmapFrameChainWriter for
    /// both the wrapper and the proxy.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapFrameChainWriter_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICBitmapFrameChainWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICBitmapFrameChainWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICBitmapFrameDecode; it has one candidate, so there is no fallback
    /// when the callee returns null.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapFrameDecode_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICBitmapFrameDecode.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICBitmapFrameDecode.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICBitmapFrameEncode, with one candidate and no fallback.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapFrameEncode_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICBitmapFrameEncode.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICBitmapFrameEncode.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Two-step factory: a generic species wrapper is tried first, and the plain WICBitmapLock
    /// wrapper is the fallback.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapLock_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            // obj holds the species attempt, so the fallback below runs only when that attempt
            // came back null.
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // The open generic definition typeof(IBitmapLock<>) is passed in place of
            // interfaceType, so the species lookup does not depend on which type the caller
            // requested.
            obj = PaintDotNet.Imaging.WICBitmapLock.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock<>));
            // Example: if the species call returns null, TryCreate is called and its result, which
            // may also be null, is returned; if the species call returns a wrapper, TryCreate is
            // skipped.
            return
                obj ??
                PaintDotNet.Imaging.WICBitmapLock.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Mirrors TryCreateWrapper: species proxy first, then plain proxy; keep both chains in the
        /// same order so a proxy is chosen by the same precedence as its wrapper.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Both calls receive the same innerRef and proxyOptions; only the species call also
            // takes the open generic definition.
            return
                PaintDotNet.Imaging.WICBitmapLock.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmapLock<>), proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapLock.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Generic-species factory for WICBitmapLock: unlike the non-generic factory above, it has no
    /// plain TryCreate fallback, so a failed species attempt yields null.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapLock__1_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        /// <summary>
        /// interfaceType is the only input besides the pointer that changes the outcome here,
        /// because it is forwarded to the species call.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            // Forwards interfaceType as given, whereas the non-generic factory substitutes
            // typeof(IBitmapLock<>).
            return PaintDotNet.Imaging.WICBitmapLock.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, interfaceType);
        }

        /// <summary>
        /// Same single species attempt as the wrapper path, with interfaceType and proxyOptions
        /// forwarded and no fallback.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICBitmapLock.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, interfaceType, proxyOptions);
        }
    }

    /// <summary>
    /// Three-step factory: a WICBitmap species wrapper, then a WICBitmapSource species wrapper,
    /// then a plain WICBitmapSource wrapper.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapSource_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            // obj accumulates the chain; each ??= assignment runs its call only while obj is still
            // null.
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // WICBitmap is tried before WICBitmapSource, so a pointer accepted by both is returned
            // as the WICBitmap wrapper.
            obj = PaintDotNet.Imaging.WICBitmap.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmap<>));
            obj ??= PaintDotNet.Imaging.WICBitmapSource.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource<>));
            // Last resort: the non-generic WICBitmapSource wrapper, reached only when both species
            // attempts returned null.
            return
                obj ??
                PaintDotNet.Imaging.WICBitmapSource.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same three candidates in the same order as the wrapper path, expressed as one coalescing
        /// expression.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Each species proxy gets its own open generic definition; interfaceType is never
            // consulted in this class.
            return
                PaintDotNet.Imaging.WICBitmap.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmap<>), proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapSource.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmapSource<>), proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapSource.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Generic-species factory for bitmap sources: a WICBitmap species is tried first, then a
    /// WICBitmapSource species for the requested type, with no plain fallback.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IBitmapSource__1_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // This first attempt uses the fixed open definition typeof(IBitmap<>), not
            // interfaceType, so it can succeed whatever closed IBitmapSource type was requested.
            obj = PaintDotNet.Imaging.WICBitmap.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmap<>));
            // Only the second attempt forwards interfaceType; if both return null, the method
            // returns null.
            return
                obj ??
                PaintDotNet.Imaging.WICBitmapSource.TryCreateSpecies((TerraFX.Interop.Windows.IUnknown*)pUnknown, interfaceType);
        }

        /// <summary>
        /// Mirrors the wrapper order: WICBitmap species proxy first, then WICBitmapSource species
        /// proxy for interfaceType.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // No non-generic proxy is attempted, so a null from both calls reaches the caller.
            return
                PaintDotNet.Imaging.WICBitmap.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, typeof(PaintDotNet.Imaging.IBitmap<>), proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapSource.TryCreateSpeciesProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, interfaceType, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICColorContext with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IColorContext_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICColorContext.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICColorContext.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICDevelopRaw with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IDevelopRaw_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICDevelopRaw.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICDevelopRaw.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICFastMetadataEncoder with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IFastMetadataEncoder_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICFastMetadataEncoder.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICFastMetadataEncoder.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICFormatConverterInfo; the same class also appears as one
    /// candidate in the component-info chain further down.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IFormatConverterInfo_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICFormatConverterInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICFormatConverterInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICImageEncoder with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IImageEncoder_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICImageEncoder.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICImageEncoder.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICComponentFactory; the imaging-factory chain below also tries
    /// this class first.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IImagingComponentFactory_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICComponentFactory.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICComponentFactory.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Seven-candidate factory: six specific info wrappers are tried in turn, and WICComponentInfo
    /// comes last as the fallback when none of them returns a wrapper.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IImagingComponentInfo_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            // obj stays null until one candidate succeeds; after that, every remaining ??= line is
            // skipped without calling its TryCreate.
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // Order matters: decoder info is tried before encoder info, and both come before the
            // codec info attempt, so a pointer that more than one of them accepts gets the
            // earliest match.
            obj = PaintDotNet.Imaging.WICBitmapDecoderInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            obj ??= PaintDotNet.Imaging.WICBitmapEncoderInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            obj ??= PaintDotNet.Imaging.WICBitmapCodecInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            obj ??= PaintDotNet.Imaging.WICFormatConverterInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            obj ??= PaintDotNet.Imaging.WICMetadataHandlerInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            obj ??= PaintDotNet.Imaging.WICPixelFormatInfo2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            // Reached only when all six attempts above returned null; its result is returned even
            // if it too is null.
            return
                obj ??
                PaintDotNet.Imaging.WICComponentInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same seven candidates in the same order as TryCreateWrapper; a new info type must be
        /// inserted at the same position in both chains to keep the precedence consistent.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Evaluation stops at the first non-null proxy, so for a decoder-info pointer only the
            // first call runs.
            return
                PaintDotNet.Imaging.WICBitmapDecoderInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapEncoderInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICBitmapCodecInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICFormatConverterInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICMetadataHandlerInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICPixelFormatInfo2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICComponentInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Two-step factory: WICComponentFactory is tried first, and WICImagingFactory2 only when that
    /// returns null.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IImagingFactory_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // Because this attempt comes first, a pointer accepted by both classes is returned as
            // a WICComponentFactory wrapper.
            obj = PaintDotNet.Imaging.WICComponentFactory.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            return
                obj ??
                PaintDotNet.Imaging.WICImagingFactory2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Proxy chain in the same order as the wrapper chain, sharing innerRef and proxyOptions.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return
                PaintDotNet.Imaging.WICComponentFactory.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICImagingFactory2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICJpegFrameDecode with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IJpegFrameDecode_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICJpegFrameDecode.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICJpegFrameDecode.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Writer-before-reader factory: the block writer wrapper is attempted first, and the block
    /// reader wrapper only on null.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataBlockReader_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // Trying the writer first means a pointer that yields a writer is handed back as a
            // writer even though this factory's name refers to the reader.
            obj = PaintDotNet.Imaging.WICMetadataBlockWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            return
                obj ??
                PaintDotNet.Imaging.WICMetadataBlockReader.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Same writer-then-reader order for proxies, so a wrapper and its proxy come from the same
        /// class.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return
                PaintDotNet.Imaging.WICMetadataBlockWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICMetadataBlockReader.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICMetadataBlockWriter; the reader factory above also tries this
    /// class first.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataBlockWriter_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICMetadataBlockWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICMetadataBlockWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICMetadataHandlerInfo; the same class sits fifth in the
    /// component-info chain.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataHandlerInfo_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICMetadataHandlerInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICMetadataHandlerInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory whose single candidate is WICPersistStream, used for both wrapper and
    /// proxy.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataPersistStream_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICPersistStream.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICPersistStream.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Writer-before-reader factory for metadata queries, with the same precedence rule as the
    /// block reader factory.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataQueryReader_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // Example: if WICMetadataQueryWriter.TryCreate returns null,
            // WICMetadataQueryReader.TryCreate is called and its result is returned; otherwise the
            // reader is never tried.
            obj = PaintDotNet.Imaging.WICMetadataQueryWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            return
                obj ??
                PaintDotNet.Imaging.WICMetadataQueryReader.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        /// <summary>
        /// Proxy path keeps the writer-then-reader order of the wrapper path.
        /// </summary>
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return
                PaintDotNet.Imaging.WICMetadataQueryWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICMetadataQueryReader.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICMetadataQueryWriter, with one candidate and no fallback.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataQueryWriter_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICMetadataQueryWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return PaintDotNet.Imaging.WICMetadataQueryWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Writer-before-reader factory for metadata readers, following the same two-step pattern as
    /// the two query and block factories.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataReader_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            PaintDotNet.ComponentModel.IObjectRef? obj;

            // A non-null writer wrapper here ends the method; the reader attempt runs only when
            // this is null.
            obj = PaintDotNet.Imaging.WICMetadataWriter.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
            return
                obj ??
                PaintDotNet.Imaging.WICMetadataReader.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // Same two candidates in the same order as the wrapper path, with innerRef and
            // proxyOptions passed to both.
            return
                PaintDotNet.Imaging.WICMetadataWriter.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ??
                PaintDotNet.Imaging.WICMetadataReader.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }

    /// <summary>
    /// Pass-through factory for WICMetadataReaderInfo, with one candidate for both hooks.
    /// </summary>
    internal sealed class PaintDotNet_Imaging_IMetadataReaderInfo_Factory
        : PaintDotNet.Interop.ComObjectRefFactory
    {
        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(
            void* pUnknown,
            global::System.Type interfaceType)
        {
            return PaintDotNet.Imaging.WICMetadataReaderInfo.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public unsafe sealed override PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            // A null here is returned as is; this factory has no fallback candidate.
            return PaintDotNet.Imaging.WICMetadataReaderInfo.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
