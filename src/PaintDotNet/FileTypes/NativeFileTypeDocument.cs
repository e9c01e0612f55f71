/*
 * Converts any read-only document into a native document in a target pixel format, using two
 * generic dispatches. The first dispatch runs on the source document's runtime pixel format and
 * obtains a typed view of that document. The second runs on the target format, so the final call
 * ConvertToNativeImpl<TPixelSource, TPixelTarget> has both pixel types as compile-time type
 * parameters. Because IPixelFormatFunc passes only a single context value, the arguments travel
 * between the stages packed into tuples.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal static partial class NativeFileTypeDocument
{
    /// <summary>
    /// Convenience overload that always targets Bgra32.
    /// </summary>
    public static INativeFileTypeDocument ConvertToNative(
        IReadOnlyFileTypeDocument sourceDocument,
        bool reuseAllocations)
    {
        PixelFormat format = PixelFormats.Bgra32;
        return ConvertToNative(sourceDocument, in format, reuseAllocations);
    }

    public static INativeFileTypeDocument ConvertToNative(
        IReadOnlyFileTypeDocument sourceDocument,
        in PixelFormat targetFormat,
        bool reuseAllocations)
    {
        // The first dispatch is chosen by the source document's own format. The target format and
        // the reuse flag ride along in the tuple.
        PixelFormat sourcePixelFormat = sourceDocument.PixelFormat;
        (IReadOnlyFileTypeDocument, PixelFormat, bool) context = (sourceDocument, targetFormat, reuseAllocations);
        return PixelFormats.Invoke(ConvertToNativeDispatchForTPixelSource.Instance, in sourcePixelFormat, in context);
    }

    /// <summary>
    /// A stateless, singleton function object that maps the source format to TPixelSource.
    /// </summary>
    private sealed class ConvertToNativeDispatchForTPixelSource
        : IPixelFormatFunc<(IReadOnlyFileTypeDocument, PixelFormat, bool), INativeFileTypeDocument>
    {
        private ConvertToNativeDispatchForTPixelSource() { }

        public INativeFileTypeDocument Invoke<TPixelSource>(in (IReadOnlyFileTypeDocument, PixelFormat, bool) context)
            where TPixelSource : unmanaged, INaturalPixelInfo
        {
            // Takes a typed reference to the same document. The using releases this reference when
            // Invoke returns, which is after the conversion has completed.
            using var concreteDocument = context.Item1.CreateRef<IReadOnlyFileTypeDocument<TPixelSource>>();
            return ConvertToNative<TPixelSource>(concreteDocument, in context.Item2, context.Item3);
        }

        /// <summary>
        /// Shared instance. The private constructor ensures this is the only one.
        /// </summary>
        public static readonly ConvertToNativeDispatchForTPixelSource Instance = new();

        /// <summary>
        /// The interface method forwards to the public generic Invoke.
        /// </summary>
        INativeFileTypeDocument IPixelFormatFunc<(IReadOnlyFileTypeDocument, PixelFormat, bool), INativeFileTypeDocument>.Invoke<TPixel>(in (IReadOnlyFileTypeDocument, PixelFormat, bool) context)
            => Invoke<TPixel>(in context);
    }

    private static INativeFileTypeDocument ConvertToNative<TPixelSource>(
        IReadOnlyFileTypeDocument<TPixelSource> sourceDocument,
        in PixelFormat targetFormat,
        bool reuseAllocations)
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        (IReadOnlyFileTypeDocument<TPixelSource>, bool) context = (sourceDocument, reuseAllocations);
        // The second dispatch, chosen by the target format, supplies TPixelTarget.
        return PixelFormats.Invoke(ConvertToNativeImplDispatchForTPixelTarget<TPixelSource>.Instance, in targetFormat, in context);
    }

    /// <summary>
    /// Generic over the source type, so that each source format gets its own dispatcher for the
    /// target format.
    /// </summary>
    private sealed class ConvertToNativeImplDispatchForTPixelTarget<TPixelSource>
        : IPixelFormatFunc<(IReadOnlyFileTypeDocument<TPixelSource>, bool), INativeFileTypeDocument>
        where TPixelSource : unmanaged, INaturalPixelInfo
    {
        private ConvertToNativeImplDispatchForTPixelTarget() { }

        public INativeFileTypeDocument Invoke<TPixelTarget>(in (IReadOnlyFileTypeDocument<TPixelSource>, bool) context)
            where TPixelTarget : unmanaged, INaturalPixelInfo
        {
            return ConvertToNativeImpl<TPixelSource, TPixelTarget>(context.Item1, context.Item2);
        }

        public static readonly ConvertToNativeImplDispatchForTPixelTarget<TPixelSource> Instance = new();

        INativeFileTypeDocument IPixelFormatFunc<(IReadOnlyFileTypeDocument<TPixelSource>, bool), INativeFileTypeDocument>.Invoke<TPixel>(in (IReadOnlyFileTypeDocument<TPixelSource>, bool) context)
            => Invoke<TPixel>(in context);
    }
}
