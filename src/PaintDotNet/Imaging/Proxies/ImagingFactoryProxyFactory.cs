/*
 * Supplies the ObjectRefProxyFactory that wraps an IObjectRef as an ImagingFactoryProxy: it casts
 * the reference to IImagingFactory and passes it with the options to the proxy constructor, and a
 * reference of another type makes the cast throw InvalidCastException.
 */
#pragma warning disable format

#region ProxyGen-generated file, do not modify!

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class ImagingFactoryProxyFactory
        : PaintDotNet.ComponentModel.ObjectRefProxyFactory
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public override PaintDotNet.ComponentModel.ObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef objectRef, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return new ImagingFactoryProxy((PaintDotNet.Imaging.IImagingFactory)objectRef, proxyOptions);
        }
    }
}
#endregion

#pragma warning restore format
