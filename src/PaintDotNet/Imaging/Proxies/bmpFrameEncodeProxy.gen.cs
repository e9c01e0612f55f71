/*
 * Wraps a frame encoder and forwards metadata access, initialization, commit, palette, pixel
 * format, resolution, size, thumbnail, color contexts and pixel writes to the inner encoder.
 * BitmapFrameEncodeProxyFactory casts an IObjectRef to IBitmapFrameEncode and builds the proxy.
 * The proxy imposes no order of its own on Initialize, the Set calls, the writes and Commit. Any
 * sequencing rule and any failure come from the inner frame.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class BitmapFrameEncodeProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // A wrong object type fails this cast with InvalidCastException.
        return new BitmapFrameEncodeProxy(
            (IBitmapFrameEncode)objectRef,
            proxyOptions
        );
    }
}

public class BitmapFrameEncodeProxy
    : ObjectRefProxy<IBitmapFrameEncode>
    , IBitmapFrameEncode
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public BitmapFrameEncodeProxy(
          IBitmapFrameEncode objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// The writer returned is the inner frame's, not a proxy.
    /// </summary>
    public IMetadataQueryWriter Metadata { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Metadata; }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Commit() => InnerRef.Commit(
    );

    /// <summary>
    /// A null options bag is passed through as null.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Initialize(
          IPropertyBag2? encoderOptions
    ) => InnerRef.Initialize(
          encoderOptions
    );

    /// <summary>
    /// The list and its range go to the inner frame unchanged. Checking startIndex and length
    /// against the list is left to it.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetColorContexts(
          IReadOnlyList<IColorContext> colorContexts,
          int startIndex,
          int length
    ) => InnerRef.SetColorContexts(
          colorContexts,
          startIndex,
          length
    );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPalette(
          IPalette? palette
    ) => InnerRef.SetPalette(
          palette
    );

    /// <summary>
    /// The out value is assigned by the inner call, so the caller receives the format the inner
    /// frame reports, which the signature lets differ from the requested one.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPixelFormat(
          PixelFormat requestedPixelFormat,
          out PixelFormat actualPixelFormat
    ) => InnerRef.SetPixelFormat(
          requestedPixelFormat,
          out actualPixelFormat
    );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetResolution(
          Vector2Double dpi
    ) => InnerRef.SetResolution(
          dpi
    );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetSize(
          SizeInt32 size
    ) => InnerRef.SetSize(
          size
    );

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetThumbnail(
          IBitmapSource? thumbnail
    ) => InnerRef.SetThumbnail(
          thumbnail
    );

    /// <summary>
    /// lineCount, pointer, stride and byte size pass through without checks. The buffer must hold
    /// the rows the inner frame will read.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void WritePixels(
          int lineCount,
          void* pBuffer,
          int bufferStride,
          uint bufferSize
    ) => InnerRef.WritePixels(
          lineCount,
          pBuffer,
          bufferStride,
          bufferSize
    );

    /// <summary>
    /// The null default applies only to calls made through a variable typed as this class. Calls
    /// through IBitmapFrameEncode take the interface's declared default instead, since C# resolves
    /// optional values from the static type at the call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void WriteSource(
          IBitmapSource bitmapSource,
          RectInt32? rect = null
    ) => InnerRef.WriteSource(
          bitmapSource,
          rect
    );
}
