/*
 * Adds typed CreateRef extension methods to a long list of file-type interfaces, so a caller gets
 * back the interface it started with instead of an untyped result. Each method passes the Type
 * object of its own interface to the object's CreateRef(Type) call and casts the returned value
 * back to that interface. Non-generic interfaces get CreateRef, and pixel-typed generic interfaces
 * get CreateRefT<TPixel>, which passes the closed generic type for the caller's TPixel. The
 * methods keep no state and need no call order, and each one is a single-expression wrapper.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using static PaintDotNet.Metadata;
using System.Runtime.CompilerServices;


namespace PaintDotNet.FileTypes
{
    /// <summary>
    /// Because the class is static, these methods bind as extension methods. Overload resolution
    /// picks one by the receiver's compile-time type, not by the runtime object, so the static type
    /// of the variable decides which interface is requested and returned.
    /// </summary>
    public static class FileTypesObjectRefExtensions
    {
        /// <summary>
        /// The result comes from the untyped CreateRef(Type) call with typeof(IFileType), and the
        /// explicit cast then checks it. A returned object that does not implement IFileType makes
        /// the cast throw InvalidCastException, and a null result passes through as null.
        /// AggressiveInlining asks the JIT to merge this wrapper into the caller, so the typed form
        /// adds no call over writing the cast inline.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileType CreateRef (this IFileType objectRef) => (IFileType) objectRef.CreateRef (typeof (IFileType));

        /// <summary>
        /// Requests the non-generic layer interface, so the cast tests only for
        /// IFileTypeBitmapLayer. A caller who wants the pixel-typed layer interface back calls
        /// CreateRefT instead.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapLayer CreateRef (this IFileTypeBitmapLayer objectRef) => (IFileTypeBitmapLayer) objectRef.CreateRef (typeof (IFileTypeBitmapLayer));

        /// <summary>
        /// typeof(IFileTypeBitmapLayer&lt;TPixel&gt;) is evaluated with the caller's TPixel, so the
        /// request names one closed constructed type, for example the layer interface over the
        /// caller's own pixel struct. TPixel carries unmanaged and INaturalPixelInfo here because
        /// the method has to name that closed type, and C# accepts that only if TPixel meets the
        /// interface's own constraints on its type parameter.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapLayer<TPixel> CreateRefT<TPixel> (this IFileTypeBitmapLayer<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeBitmapLayer<TPixel>) objectRef.CreateRef (typeof (IFileTypeBitmapLayer<TPixel>));

        /// <summary>
        /// Bitmap-lock form of the same forwarding. The wrapper adds no unlocking, disposal or
        /// counting of its own, so the rules the underlying CreateRef(Type) attaches to the new
        /// reference apply to the result unchanged.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapLock CreateRef (this IFileTypeBitmapLock objectRef) => (IFileTypeBitmapLock) objectRef.CreateRef (typeof (IFileTypeBitmapLock));

        /// <summary>
        /// TPixel is constrained to unmanaged, so it is always a value type and generic variance
        /// cannot apply. The cast therefore succeeds only when the object implements the lock
        /// interface for exactly the requested TPixel, and no pixel-format conversion happens here.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapLock<TPixel> CreateRefT<TPixel> (this IFileTypeBitmapLock<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeBitmapLock<TPixel>) objectRef.CreateRef (typeof (IFileTypeBitmapLock<TPixel>));

        /// <summary>
        /// Sink form. The Type passed is IFileTypeBitmapSink, so the check is for the sink
        /// interface alone.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapSink CreateRef (this IFileTypeBitmapSink objectRef) => (IFileTypeBitmapSink) objectRef.CreateRef (typeof (IFileTypeBitmapSink));

        /// <summary>
        /// This method is named CreateRefT rather than overloading CreateRef, so each call site
        /// states whether it asks for the pixel-typed interface. TPixel is usually inferred from
        /// the receiver's static type, so calling it on an IFileTypeBitmapSink&lt;TPixel&gt; needs
        /// no explicit type argument.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapSink<TPixel> CreateRefT<TPixel> (this IFileTypeBitmapSink<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeBitmapSink<TPixel>) objectRef.CreateRef (typeof (IFileTypeBitmapSink<TPixel>));

        /// <summary>
        /// Source and sink forward different Type objects. The result here is statically typed as
        /// the source interface even when the same object also implements the sink interface.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapSource CreateRef (this IFileTypeBitmapSource objectRef) => (IFileTypeBitmapSource) objectRef.CreateRef (typeof (IFileTypeBitmapSource));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeBitmapSource<TPixel> CreateRefT<TPixel> (this IFileTypeBitmapSource<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeBitmapSource<TPixel>) objectRef.CreateRef (typeof (IFileTypeBitmapSource<TPixel>));

        /// <summary>
        /// Composite-bitmap form. Like each method here, it goes through CreateRef(Type) on the
        /// receiver, so a receiver whose CreateRef(Type) fails makes this call fail the same way.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeCompositeBitmap CreateRef (this IFileTypeCompositeBitmap objectRef) => (IFileTypeCompositeBitmap) objectRef.CreateRef (typeof (IFileTypeCompositeBitmap));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeCompositeBitmap<TPixel> CreateRefT<TPixel> (this IFileTypeCompositeBitmap<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeCompositeBitmap<TPixel>) objectRef.CreateRef (typeof (IFileTypeCompositeBitmap<TPixel>));

        /// <summary>
        /// Writable custom-metadata form. The read-only counterpart further down forwards a
        /// different Type, so the two are requested separately.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeCustomMetadata CreateRef (this IFileTypeCustomMetadata objectRef) => (IFileTypeCustomMetadata) objectRef.CreateRef (typeof (IFileTypeCustomMetadata));

        /// <summary>
        /// Transaction interfaces get overloads of their own. The forwarded Type is the transaction
        /// interface, so the result is checked against the transaction type rather than the
        /// metadata type it works on.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeCustomMetadataTransaction CreateRef (this IFileTypeCustomMetadataTransaction objectRef) => (IFileTypeCustomMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeCustomMetadataTransaction));

        /// <summary>
        /// Document form. Only the reference is produced here; nothing in the document itself is
        /// touched by the wrapper.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeDocument CreateRef (this IFileTypeDocument objectRef) => (IFileTypeDocument) objectRef.CreateRef (typeof (IFileTypeDocument));

        /// <summary>
        /// The factory interface is forwarded like the others. The cast result is an
        /// IFileTypeDocumentFactory, and this wrapper does not create any document.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeDocumentFactory CreateRef (this IFileTypeDocumentFactory objectRef) => (IFileTypeDocumentFactory) objectRef.CreateRef (typeof (IFileTypeDocumentFactory));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeDocumentMetadata CreateRef (this IFileTypeDocumentMetadata objectRef) => (IFileTypeDocumentMetadata) objectRef.CreateRef (typeof (IFileTypeDocumentMetadata));

        /// <summary>
        /// Generic document form. For a given TPixel, the request and the cast name the same closed
        /// IFileTypeDocument&lt;TPixel&gt;, so the two can never disagree about the pixel type.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeDocument<TPixel> CreateRefT<TPixel> (this IFileTypeDocument<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeDocument<TPixel>) objectRef.CreateRef (typeof (IFileTypeDocument<TPixel>));

        /// <summary>
        /// EXIF, HDR, IPTC and XMP metadata each have a writable interface, a transaction interface
        /// and a read-only interface. Each of those has its own overload forwarding its own Type.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeExifMetadata CreateRef (this IFileTypeExifMetadata objectRef) => (IFileTypeExifMetadata) objectRef.CreateRef (typeof (IFileTypeExifMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeExifMetadataTransaction CreateRef (this IFileTypeExifMetadataTransaction objectRef) => (IFileTypeExifMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeExifMetadataTransaction));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeHdrMetadata CreateRef (this IFileTypeHdrMetadata objectRef) => (IFileTypeHdrMetadata) objectRef.CreateRef (typeof (IFileTypeHdrMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeHdrMetadataTransaction CreateRef (this IFileTypeHdrMetadataTransaction objectRef) => (IFileTypeHdrMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeHdrMetadataTransaction));

        /// <summary>
        /// Info form. It shows the same single-expression pattern, with the Type argument matching
        /// the return type.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeInfo CreateRef (this IFileTypeInfo objectRef) => (IFileTypeInfo) objectRef.CreateRef (typeof (IFileTypeInfo));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeIptcMetadata CreateRef (this IFileTypeIptcMetadata objectRef) => (IFileTypeIptcMetadata) objectRef.CreateRef (typeof (IFileTypeIptcMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeIptcMetadataTransaction CreateRef (this IFileTypeIptcMetadataTransaction objectRef) => (IFileTypeIptcMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeIptcMetadataTransaction));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLayer CreateRef (this IFileTypeLayer objectRef) => (IFileTypeLayer) objectRef.CreateRef (typeof (IFileTypeLayer));

        /// <summary>
        /// Non-generic layer-list form. The result is typed as the list interface, not as any one
        /// layer.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLayerList CreateRef (this IFileTypeLayerList objectRef) => (IFileTypeLayerList) objectRef.CreateRef (typeof (IFileTypeLayerList));

        /// <summary>
        /// Pixel-typed layer list. typeof with the inferred TPixel yields the closed list type, and
        /// the cast checks exactly that type.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLayerList<TPixel> CreateRefT<TPixel> (this IFileTypeLayerList<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeLayerList<TPixel>) objectRef.CreateRef (typeof (IFileTypeLayerList<TPixel>));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLayerMetadata CreateRef (this IFileTypeLayerMetadata objectRef) => (IFileTypeLayerMetadata) objectRef.CreateRef (typeof (IFileTypeLayerMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLayer<TPixel> CreateRefT<TPixel> (this IFileTypeLayer<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IFileTypeLayer<TPixel>) objectRef.CreateRef (typeof (IFileTypeLayer<TPixel>));

        /// <summary>
        /// Loader form. A reference statically typed as IJpegFileTypeLoader or IPngFileTypeLoader
        /// binds to its own overload below, and it reaches this one only when the variable's static
        /// type is IFileTypeLoader.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeLoader CreateRef (this IFileTypeLoader objectRef) => (IFileTypeLoader) objectRef.CreateRef (typeof (IFileTypeLoader));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeMetadata CreateRef (this IFileTypeMetadata objectRef) => (IFileTypeMetadata) objectRef.CreateRef (typeof (IFileTypeMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeMetadataSection CreateRef (this IFileTypeMetadataSection objectRef) => (IFileTypeMetadataSection) objectRef.CreateRef (typeof (IFileTypeMetadataSection));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeMetadataSectionTransaction CreateRef (this IFileTypeMetadataSectionTransaction objectRef) => (IFileTypeMetadataSectionTransaction) objectRef.CreateRef (typeof (IFileTypeMetadataSectionTransaction));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeMetadataTransaction CreateRef (this IFileTypeMetadataTransaction objectRef) => (IFileTypeMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeMetadataTransaction));

        /// <summary>
        /// Saver form. It works the same way as the loader, with IFileTypeSaver as the requested
        /// Type.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeSaver CreateRef (this IFileTypeSaver objectRef) => (IFileTypeSaver) objectRef.CreateRef (typeof (IFileTypeSaver));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeXmpMetadata CreateRef (this IFileTypeXmpMetadata objectRef) => (IFileTypeXmpMetadata) objectRef.CreateRef (typeof (IFileTypeXmpMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IFileTypeXmpMetadataTransaction CreateRef (this IFileTypeXmpMetadataTransaction objectRef) => (IFileTypeXmpMetadataTransaction) objectRef.CreateRef (typeof (IFileTypeXmpMetadataTransaction));

        /// <summary>
        /// This overload applies only when the receiver's static type is IJpegFileType. Then the
        /// request and the cast keep the JPEG-specific interface instead of widening to IFileType.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IJpegFileType CreateRef (this IJpegFileType objectRef) => (IJpegFileType) objectRef.CreateRef (typeof (IJpegFileType));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IJpegFileTypeLoader CreateRef (this IJpegFileTypeLoader objectRef) => (IJpegFileTypeLoader) objectRef.CreateRef (typeof (IJpegFileTypeLoader));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IJpegFileTypeSaver CreateRef (this IJpegFileTypeSaver objectRef) => (IJpegFileTypeSaver) objectRef.CreateRef (typeof (IJpegFileTypeSaver));

        /// <summary>
        /// PNG counterpart of the JPEG overloads. It is chosen by the receiver's static type in the
        /// same way.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IPngFileType CreateRef (this IPngFileType objectRef) => (IPngFileType) objectRef.CreateRef (typeof (IPngFileType));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IPngFileTypeLoader CreateRef (this IPngFileTypeLoader objectRef) => (IPngFileTypeLoader) objectRef.CreateRef (typeof (IPngFileTypeLoader));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IPngFileTypeSaver CreateRef (this IPngFileTypeSaver objectRef) => (IPngFileTypeSaver) objectRef.CreateRef (typeof (IPngFileTypeSaver));

        /// <summary>
        /// Read-only layer form. The forwarded Type is the read-only interface, so the returned
        /// object only has to implement IReadOnlyFileTypeBitmapLayer for the cast to succeed.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeBitmapLayer CreateRef (this IReadOnlyFileTypeBitmapLayer objectRef) => (IReadOnlyFileTypeBitmapLayer) objectRef.CreateRef (typeof (IReadOnlyFileTypeBitmapLayer));

        /// <summary>
        /// Read-only pixel-typed layer. TPixel is inferred from the receiver, and the closed
        /// read-only type is both requested and cast to.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeBitmapLayer<TPixel> CreateRefT<TPixel> (this IReadOnlyFileTypeBitmapLayer<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IReadOnlyFileTypeBitmapLayer<TPixel>) objectRef.CreateRef (typeof (IReadOnlyFileTypeBitmapLayer<TPixel>));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeCustomMetadata CreateRef (this IReadOnlyFileTypeCustomMetadata objectRef) => (IReadOnlyFileTypeCustomMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeCustomMetadata));

        /// <summary>
        /// Read-only document form. A caller holding a read-only document reference gets a
        /// read-only reference back through this overload.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeDocument CreateRef (this IReadOnlyFileTypeDocument objectRef) => (IReadOnlyFileTypeDocument) objectRef.CreateRef (typeof (IReadOnlyFileTypeDocument));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeDocumentMetadata CreateRef (this IReadOnlyFileTypeDocumentMetadata objectRef) => (IReadOnlyFileTypeDocumentMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeDocumentMetadata));

        /// <summary>
        /// Generic read-only document. Its constraints are the same as the writable CreateRefT
        /// overloads, so every TPixel accepted here is also accepted there.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeDocument<TPixel> CreateRefT<TPixel> (this IReadOnlyFileTypeDocument<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IReadOnlyFileTypeDocument<TPixel>) objectRef.CreateRef (typeof (IReadOnlyFileTypeDocument<TPixel>));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeExifMetadata CreateRef (this IReadOnlyFileTypeExifMetadata objectRef) => (IReadOnlyFileTypeExifMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeExifMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeHdrMetadata CreateRef (this IReadOnlyFileTypeHdrMetadata objectRef) => (IReadOnlyFileTypeHdrMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeHdrMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeIptcMetadata CreateRef (this IReadOnlyFileTypeIptcMetadata objectRef) => (IReadOnlyFileTypeIptcMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeIptcMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeLayer CreateRef (this IReadOnlyFileTypeLayer objectRef) => (IReadOnlyFileTypeLayer) objectRef.CreateRef (typeof (IReadOnlyFileTypeLayer));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeLayerList CreateRef (this IReadOnlyFileTypeLayerList objectRef) => (IReadOnlyFileTypeLayerList) objectRef.CreateRef (typeof (IReadOnlyFileTypeLayerList));

        /// <summary>
        /// Read-only pixel-typed layer list. The request names the read-only list type closed over
        /// the caller's TPixel.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeLayerList<TPixel> CreateRefT<TPixel> (this IReadOnlyFileTypeLayerList<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IReadOnlyFileTypeLayerList<TPixel>) objectRef.CreateRef (typeof (IReadOnlyFileTypeLayerList<TPixel>));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeLayerMetadata CreateRef (this IReadOnlyFileTypeLayerMetadata objectRef) => (IReadOnlyFileTypeLayerMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeLayerMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeLayer<TPixel> CreateRefT<TPixel> (this IReadOnlyFileTypeLayer<TPixel> objectRef) where TPixel : unmanaged, INaturalPixelInfo => (IReadOnlyFileTypeLayer<TPixel>) objectRef.CreateRef (typeof (IReadOnlyFileTypeLayer<TPixel>));

        /// <summary>
        /// Read-only metadata form. The cast checks only the read-only interface.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeMetadata CreateRef (this IReadOnlyFileTypeMetadata objectRef) => (IReadOnlyFileTypeMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeMetadata));

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeMetadataSection CreateRef (this IReadOnlyFileTypeMetadataSection objectRef) => (IReadOnlyFileTypeMetadataSection) objectRef.CreateRef (typeof (IReadOnlyFileTypeMetadataSection));

        /// <summary>
        /// Read-only XMP form. It follows the same forwarding and cast pattern, with its own
        /// interface's Type as the argument.
        /// </summary>
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        public static IReadOnlyFileTypeXmpMetadata CreateRef (this IReadOnlyFileTypeXmpMetadata objectRef) => (IReadOnlyFileTypeXmpMetadata) objectRef.CreateRef (typeof (IReadOnlyFileTypeXmpMetadata));
    }
}
