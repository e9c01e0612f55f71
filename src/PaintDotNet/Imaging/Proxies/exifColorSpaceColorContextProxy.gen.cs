/*
 * Wraps a color context that carries an EXIF color space and forwards both that value and its
 * context Type to the inner object. ExifColorSpaceColorContextProxyFactory casts an IObjectRef to
 * IExifColorSpaceColorContext and builds the proxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ExifColorSpaceColorContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // An object lacking IExifColorSpaceColorContext fails this cast with InvalidCastException.
        return new ExifColorSpaceColorContextProxy(
            (IExifColorSpaceColorContext)objectRef,
            proxyOptions
        );
    }
}

public partial class ExifColorSpaceColorContextProxy
    : ObjectRefProxy<IExifColorSpaceColorContext>
    , IExifColorSpaceColorContext
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ExifColorSpaceColorContextProxy(
          IExifColorSpaceColorContext objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// Read fresh from InnerRef on each call; nothing is stored here.
    /// </summary>
    public ExifColorSpace ExifColorSpace { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.ExifColorSpace; }

    public ColorContextType Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Type; }
}
