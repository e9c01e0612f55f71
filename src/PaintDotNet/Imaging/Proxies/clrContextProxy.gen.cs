/*
 * Wraps a color context and forwards its Type to the inner object. ColorContextProxyFactory casts
 * an IObjectRef to IColorContext and builds the proxy with the given options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ColorContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
       IObjectRef objectRef,
       ObjectRefProxyOptions proxyOptions
    )
    {
        // Any object that is not an IColorContext throws InvalidCastException here.
        return new ColorContextProxy(
            (IColorContext)objectRef,
            proxyOptions
        );
    }
}

public class ColorContextProxy
    : ObjectRefProxy<IColorContext>
    , IColorContext
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorContextProxy(
          IColorContext objectRef,
          ObjectRefProxyOptions proxyOptions
    )
        : base(objectRef, proxyOptions)
    {
    }

    /// <summary>
    /// Read from InnerRef on every access.
    /// </summary>
    public ColorContextType Type { [MethodImpl(MethodImplOptions.AggressiveInlining)] get => InnerRef.Type; }
}
