/*
 * Builds a color-transformed masked bitmap source by turning four runtime pixel formats into
 * generic type arguments. Create packs its arguments into a DispatchContext and dispatches on the
 * destination content format. Nested structs then dispatch, in order, on the destination mask
 * format, the source content format and the source mask format, and each layer carries the types
 * already fixed as type parameters of a nested generic struct. The innermost step casts or wraps
 * the source to the strongly typed masked interface and calls the generic Create with all four
 * types.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static partial class ColorTransformedMaskedBitmapSource
{
    public static IMaskedBitmapSource Create(
        IMaskedBitmapSource source,
        IColorProfile sourceContentProfile,
        IColorProfile dstContentProfile,
        PixelFormat dstContentPixelFormat,
        PixelFormat dstMaskPixelFormat,
        SizeInt32? bufferSize = null)
    {
        PixelFormat contentPixelFormat = source.ContentPixelFormat;
        PixelFormat maskPixelFormat = source.MaskPixelFormat;

        // Each dispatch layer receives only this context, so every argument, including the
        // optional buffer size, has to travel inside it.
        DispatchContext context = new(
            source,
            sourceContentProfile,
            dstContentProfile,
            dstContentPixelFormat,
            dstMaskPixelFormat,
            bufferSize);

        // The dispatch struct has no state, so default is enough; PixelFormats.Invoke resolves the
        // pixel type for the format and calls that struct's Invoke with it.
        return PixelFormats.Invoke(default(DestinationContentPixelFormatDispatch), in dstContentPixelFormat, in context);
    }

    /// <summary>
    /// Passed by in through every layer, so the struct is read by reference instead of being copied
    /// at each call.
    /// </summary>
    private readonly record struct DispatchContext(
        IMaskedBitmapSource Source,
        IColorProfile SourceContentProfile,
        IColorProfile DestinationContentProfile,
        PixelFormat DestinationContentPixelFormat,
        PixelFormat DestinationMaskPixelFormat,
        SizeInt32? BufferSize);

    private static readonly SizeInt32 DefaultBufferSize = new(256, 256);

    /// <summary>
    /// First layer: it fixes TDstContent.
    /// </summary>
    private readonly struct DestinationContentPixelFormatDispatch : IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>
    {
        /// <summary>
        /// Hands on to the layer that resolves the destination mask type, with TDstContent carried
        /// as a type argument.
        /// </summary>
        public IMaskedBitmapSource Invoke<TDstContent>(in DispatchContext context)
            where TDstContent : unmanaged, INaturalPixelInfo
        {
            PixelFormat dstMaskPixelFormat = context.DestinationMaskPixelFormat;

            return PixelFormats.Invoke(
                default(DestinationMaskPixelFormatDispatch<TDstContent>),
                in dstMaskPixelFormat,
                in context);
        }

        /// <summary>
        /// Explicit interface member that forwards to the public method, so PixelFormats.Invoke can
        /// reach it through IPixelFormatFunc.
        /// </summary>
        IMaskedBitmapSource IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>.Invoke<TPixel>(in DispatchContext context)
        {
            return Invoke<TPixel>(in context);
        }

        /// <summary>
        /// Carries TDstContent so that later layers can still use it after the next format is
        /// resolved.
        /// </summary>
        public readonly struct DestinationMaskPixelFormatDispatch<TDstContent>
            : IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>
            where TDstContent : unmanaged, INaturalPixelInfo
        {
            public IMaskedBitmapSource Invoke<TDstMask>(in DispatchContext context)
                where TDstMask : unmanaged, INaturalPixelInfo
            {
                // Dispatch now moves from the destination formats to the source's own content
                // format.
                PixelFormat sourceContentPixelFormat = context.Source.ContentPixelFormat;

                return PixelFormats.Invoke(
                    default(SourceContentPixelFormatDispatch<TDstMask>),
                    in sourceContentPixelFormat,
                    in context);
            }

            IMaskedBitmapSource IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>.Invoke<TPixel>(in DispatchContext context)
            {
                return Invoke<TPixel>(in context);
            }

            /// <summary>
            /// As a type nested in a generic type, this struct sees both TDstContent from the outer
            /// type and its own TDstMask.
            /// </summary>
            public readonly struct SourceContentPixelFormatDispatch<TDstMask>
                : IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>
                where TDstMask : unmanaged, INaturalPixelInfo
            {
                public IMaskedBitmapSource Invoke<TSourceContent>(in DispatchContext context)
                    where TSourceContent : unmanaged, INaturalPixelInfo
                {
                    // The last format to resolve is the source mask format, read from the source
                    // itself.
                    PixelFormat sourceMaskPixelFormat = context.Source.MaskPixelFormat;
                    return PixelFormats.Invoke(
                        default(SourceMaskPixelFormatDispatch<TSourceContent>),
                        in sourceMaskPixelFormat,
                        in context);
                }

                IMaskedBitmapSource IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>.Invoke<TPixel>(in DispatchContext context)
                {
                    return Invoke<TPixel>(in context);
                }

                /// <summary>
                /// Innermost layer: all four pixel types are known once its Invoke runs.
                /// </summary>
                public readonly struct SourceMaskPixelFormatDispatch<TSourceContent>
                    : IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>
                    where TSourceContent : unmanaged, INaturalPixelInfo
                {
                    public IMaskedBitmapSource Invoke<TSourceMask>(in DispatchContext context)
                        where TSourceMask : unmanaged, INaturalPixelInfo
                    {
                        using RefHandle<IMaskedBitmapSource<TSourceContent, TSourceMask>> sourceRef =
                            context.Source.CastOrCreateRef<IMaskedBitmapSource<TSourceContent, TSourceMask>>();

                        IMaskedBitmapSource<TSourceContent, TSourceMask> source = sourceRef.Ref;

                        // The generic Create receives the typed source, both content profiles and
                        // the optional buffer size; the two mask formats only appear as type
                        // arguments.
                        IMaskedBitmapSource<TDstContent, TDstMask> sourceAsDst = Create<TSourceContent, TSourceMask, TDstContent, TDstMask>(
                            source,
                            context.SourceContentProfile,
                            context.DestinationContentProfile,
                            context.BufferSize);

                        return sourceAsDst;
                    }

                    IMaskedBitmapSource IPixelFormatFunc<DispatchContext, IMaskedBitmapSource>.Invoke<TPixel>(in DispatchContext context)
                    {
                        return Invoke<TPixel>(in context);
                    }
                }
            }
        }
    }
}
