/*
 * Gives each imaging interface a CreateRef overload that returns another reference typed as that
 * same interface. Each overload passes its own interface's Type to the non-generic CreateRef(Type)
 * and casts the object it gets back. The overloads share no state and need no call order. C#
 * overload resolution picks the overload from the argument's static type, so the result is typed
 * exactly like the variable the caller already holds. A caller can therefore write
 * bitmap.CreateRef() and get an IBitmap back, with no Type argument or cast at the call site.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

public static partial class ImagingObjectRefExtensions
{
    /// <summary>
    /// AggressiveInlining asks the JIT to fold this one-line wrapper into its callers. That leaves
    /// the call as just the CreateRef(Type) call and the cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmap CreateRef(this IBitmap objectRef)
    {
        // The Type passed here and the cast target must both name IBitmap. If one of them is
        // changed to a different interface, the request and the return type stop matching, and the
        // cast fails at run time with InvalidCastException.
        return (IBitmap)objectRef.CreateRef(typeof(IBitmap));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapCodecInfo CreateRef(this IBitmapCodecInfo objectRef)
    {
        return (IBitmapCodecInfo)objectRef.CreateRef(typeof(IBitmapCodecInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapDecoder CreateRef(this IBitmapDecoder objectRef)
    {
        return (IBitmapDecoder)objectRef.CreateRef(typeof(IBitmapDecoder));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapDecoderInfo CreateRef(this IBitmapDecoderInfo objectRef)
    {
        return (IBitmapDecoderInfo)objectRef.CreateRef(typeof(IBitmapDecoderInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapEncoder CreateRef(this IBitmapEncoder objectRef)
    {
        return (IBitmapEncoder)objectRef.CreateRef(typeof(IBitmapEncoder));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapEncoderInfo CreateRef(this IBitmapEncoderInfo objectRef)
    {
        return (IBitmapEncoderInfo)objectRef.CreateRef(typeof(IBitmapEncoderInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapFrameDecode CreateRef(this IBitmapFrameDecode objectRef)
    {
        return (IBitmapFrameDecode)objectRef.CreateRef(typeof(IBitmapFrameDecode));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapFrameEncode CreateRef(this IBitmapFrameEncode objectRef)
    {
        return (IBitmapFrameEncode)objectRef.CreateRef(typeof(IBitmapFrameEncode));
    }

    /// <summary>
    /// This overload serves the non-generic IBitmapLock. A lock typed by pixel is matched by the
    /// generic overload below, because overload resolution goes by the argument's static type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapLock CreateRef(this IBitmapLock objectRef)
    {
        return (IBitmapLock)objectRef.CreateRef(typeof(IBitmapLock));
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapLock<TPixel> CreateRef<TPixel>(this IBitmapLock<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // typeof here gives the closed generic type for the caller's TPixel. A lock typed with one
        // pixel type is therefore requested as that exact constructed interface, not as the open
        // generic or the non-generic IBitmapLock.
        return (IBitmapLock<TPixel>)objectRef.CreateRef(typeof(IBitmapLock<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSource CreateRef(this IBitmapSource objectRef)
    {
        return (IBitmapSource)objectRef.CreateRef(typeof(IBitmapSource));
    }

    /// <summary>
    /// The constraint unmanaged plus INaturalPixelInfo must match the constraint on
    /// IBitmapSource&lt;TPixel&gt;. Without it, the type IBitmapSource&lt;TPixel&gt; could not be
    /// named in the signature or in typeof.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmapSource<TPixel> CreateRef<TPixel>(this IBitmapSource<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return (IBitmapSource<TPixel>)objectRef.CreateRef(typeof(IBitmapSource<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IBitmap<TPixel> CreateRef<TPixel>(this IBitmap<TPixel> objectRef)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // This is the same pattern as the lock and source overloads. Keeping TPixel in the
        // requested type keeps the pixel-typed view when a new reference is taken.
        return (IBitmap<TPixel>)objectRef.CreateRef(typeof(IBitmap<TPixel>));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IColorContext CreateRef(this IColorContext objectRef)
    {
        return (IColorContext)objectRef.CreateRef(typeof(IColorContext));
    }

    /// <summary>
    /// A caller that holds this object through a variable typed IColorContext binds to the
    /// IColorContext overload instead of this one. It then gets back an IColorContext reference,
    /// even though the object is the same.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IExifColorSpaceColorContext CreateRef(this IExifColorSpaceColorContext objectRef)
    {
        return (IExifColorSpaceColorContext)objectRef.CreateRef(typeof(IExifColorSpaceColorContext));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFastMetadataEncoder CreateRef(this IFastMetadataEncoder objectRef)
    {
        return (IFastMetadataEncoder)objectRef.CreateRef(typeof(IFastMetadataEncoder));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IFormatConverterInfo CreateRef(this IFormatConverterInfo objectRef)
    {
        return (IFormatConverterInfo)objectRef.CreateRef(typeof(IFormatConverterInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImagingComponentFactory CreateRef(this IImagingComponentFactory objectRef)
    {
        return (IImagingComponentFactory)objectRef.CreateRef(typeof(IImagingComponentFactory));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImagingComponentInfo CreateRef(this IImagingComponentInfo objectRef)
    {
        return (IImagingComponentInfo)objectRef.CreateRef(typeof(IImagingComponentInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IImagingFactory CreateRef(this IImagingFactory objectRef)
    {
        return (IImagingFactory)objectRef.CreateRef(typeof(IImagingFactory));
    }

    /// <summary>
    /// This overload is internal because its interface is internal, so it is only reachable inside
    /// this assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static IImagingFactoryInternal CreateRef(this IImagingFactoryInternal objectRef)
    {
        // The explicit cast to IObjectRef makes the call bind to IObjectRef's CreateRef(Type). A
        // call that binds instead to an extension CreateRef taking IImagingFactoryInternal, such
        // as the one this method declares, would not take the Type argument.
        return (IImagingFactoryInternal)((IObjectRef)objectRef).CreateRef(typeof(IImagingFactoryInternal));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataBlockReader CreateRef(this IMetadataBlockReader objectRef)
    {
        return (IMetadataBlockReader)objectRef.CreateRef(typeof(IMetadataBlockReader));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataBlockWriter CreateRef(this IMetadataBlockWriter objectRef)
    {
        return (IMetadataBlockWriter)objectRef.CreateRef(typeof(IMetadataBlockWriter));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataHandlerInfo CreateRef(this IMetadataHandlerInfo objectRef)
    {
        return (IMetadataHandlerInfo)objectRef.CreateRef(typeof(IMetadataHandlerInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataQueryReader CreateRef(this IMetadataQueryReader objectRef)
    {
        return (IMetadataQueryReader)objectRef.CreateRef(typeof(IMetadataQueryReader));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataQueryWriter CreateRef(this IMetadataQueryWriter objectRef)
    {
        return (IMetadataQueryWriter)objectRef.CreateRef(typeof(IMetadataQueryWriter));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataReader CreateRef(this IMetadataReader objectRef)
    {
        return (IMetadataReader)objectRef.CreateRef(typeof(IMetadataReader));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataReaderInfo CreateRef(this IMetadataReaderInfo objectRef)
    {
        return (IMetadataReaderInfo)objectRef.CreateRef(typeof(IMetadataReaderInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataWriter CreateRef(this IMetadataWriter objectRef)
    {
        return (IMetadataWriter)objectRef.CreateRef(typeof(IMetadataWriter));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IMetadataWriterInfo CreateRef(this IMetadataWriterInfo objectRef)
    {
        return (IMetadataWriterInfo)objectRef.CreateRef(typeof(IMetadataWriterInfo));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPalette CreateRef(this IPalette objectRef)
    {
        return (IPalette)objectRef.CreateRef(typeof(IPalette));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelFormatInfo CreateRef(this IPixelFormatInfo objectRef)
    {
        return (IPixelFormatInfo)objectRef.CreateRef(typeof(IPixelFormatInfo));
    }

    /// <summary>
    /// IPixelFormatInfo2 has its own overload, separate from IPixelFormatInfo. The reference is
    /// requested under the exact interface the caller uses, so a caller holding IPixelFormatInfo2
    /// gets IPixelFormatInfo2 back.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IPixelFormatInfo2 CreateRef(this IPixelFormatInfo2 objectRef)
    {
        return (IPixelFormatInfo2)objectRef.CreateRef(typeof(IPixelFormatInfo2));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IProfileColorContext CreateRef(this IProfileColorContext objectRef)
    {
        // This is the last overload and follows the same rule as all the others: the requested
        // Type and the cast target are the same interface.
        return (IProfileColorContext)objectRef.CreateRef(typeof(IProfileColorContext));
    }
}
