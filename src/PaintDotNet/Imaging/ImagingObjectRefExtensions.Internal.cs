/*
 * Gives each imaging interface a typed way to get a new reference to the same object. Each helper
 * passes the Type of its own interface to the object's CreateRef(Type) and casts the result back
 * to that interface, so callers need not write the typeof argument or the cast. The overload is
 * picked by the caller's static type, so the interface requested is the one the caller holds, not
 * the object's runtime type.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// Helpers that create a new reference typed as the same interface as the one they are called on.
/// The generic overloads are named CreateRefT, and the non-generic ones CreateRef.
/// </summary>
internal static partial class ImagingObjectRefExtensionsInternal
{
    /// <summary>
    /// These helpers take no extra arguments, so the inner call with a Type argument binds to
    /// CreateRef(Type) and never back to this method. If the returned object does not implement the
    /// interface, the explicit cast throws InvalidCastException; a null result passes the cast as
    /// null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBlendBitmapSource CreateRef(this IBlendBitmapSource objectRef) => (IBlendBitmapSource)objectRef.CreateRef(typeof(IBlendBitmapSource));

    /// <summary>
    /// typeof here yields the closed type for the caller's TPixel, so the new reference is
    /// requested as the pixel-typed interface, not the non-generic one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBlendBitmapSource<TPixel> CreateRefT<TPixel>(this IBlendBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo => (IBlendBitmapSource<TPixel>)objectRef.CreateRef(typeof(IBlendBitmapSource<TPixel>));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICompositableBitmapSource CreateRef(this ICompositableBitmapSource objectRef) => (ICompositableBitmapSource)objectRef.CreateRef(typeof(ICompositableBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICompositeBitmapSource CreateRef(this ICompositeBitmapSource objectRef) => (ICompositeBitmapSource)objectRef.CreateRef(typeof(ICompositeBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ICompositeBitmapSource<TPixel> CreateRefT<TPixel>(this ICompositeBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo => (ICompositeBitmapSource<TPixel>)objectRef.CreateRef(typeof(ICompositeBitmapSource<TPixel>));

    /// <summary>
    /// Both type arguments go into the requested Type, so the new reference keeps its source and
    /// destination pixel types.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IIndirectBitmapSource<TPixelSource, TPixelDst> CreateRefT<TPixelSource, TPixelDst>(this IIndirectBitmapSource<TPixelSource, TPixelDst> objectRef)
        where TPixelSource : unmanaged, INaturalPixelInfo
        where TPixelDst : unmanaged, INaturalPixelInfo => (IIndirectBitmapSource<TPixelSource, TPixelDst>)objectRef.CreateRef(typeof(IIndirectBitmapSource<TPixelSource, TPixelDst>));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMaskedBitmapSource CreateRef(this IMaskedBitmapSource objectRef) => (IMaskedBitmapSource)objectRef.CreateRef(typeof(IMaskedBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMaskedBitmapSource<TContent, TMask> CreateRefT<TContent, TMask>(this IMaskedBitmapSource<TContent, TMask> objectRef)
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo => (IMaskedBitmapSource<TContent, TMask>)objectRef.CreateRef(typeof(IMaskedBitmapSource<TContent, TMask>));

    /// <summary>
    /// Requests the bitmap interface rather than the source interface, so the cast result keeps the
    /// IMaskedBitmap members.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMaskedBitmap<TContent, TMask> CreateRefT<TContent, TMask>(this IMaskedBitmap<TContent, TMask> objectRef)
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo => (IMaskedBitmap<TContent, TMask>)objectRef.CreateRef(typeof(IMaskedBitmap<TContent, TMask>));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMaskFromScansBitmapSource CreateRef(this IMaskFromScansBitmapSource objectRef) => (IMaskFromScansBitmapSource)objectRef.CreateRef(typeof(IMaskFromScansBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPreparableBitmapSource CreateRef(this IPreparableBitmapSource objectRef) => (IPreparableBitmapSource)objectRef.CreateRef(typeof(IPreparableBitmapSource));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITileCachedMaskedBitmapSource CreateRef(this ITileCachedMaskedBitmapSource objectRef) => (ITileCachedMaskedBitmapSource)objectRef.CreateRef(typeof(ITileCachedMaskedBitmapSource));

    /// <summary>
    /// As in the other two-parameter overloads, TContent and TMask are both part of the requested
    /// Type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITileCachedMaskedBitmapSource<TContent, TMask> CreateRefT<TContent, TMask>(this ITileCachedMaskedBitmapSource<TContent, TMask> objectRef)
        where TContent : unmanaged, INaturalPixelInfo
        where TMask : unmanaged, INaturalPixelInfo => (ITileCachedMaskedBitmapSource<TContent, TMask>)objectRef.CreateRef(typeof(ITileCachedMaskedBitmapSource<TContent, TMask>));
}
