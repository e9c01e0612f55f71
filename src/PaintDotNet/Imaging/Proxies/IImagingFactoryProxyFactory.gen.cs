/*
 * Turns an IObjectRef into an IImagingFactoryProxy by casting it to IImagingFactory, so a
 * mismatched reference throws InvalidCastException. The options are passed on unchanged.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;

#nullable enable

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IImagingFactoryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IImagingFactoryProxy((IImagingFactory)objectRef, proxyOptions);
        }
    }
}

#nullable restore
