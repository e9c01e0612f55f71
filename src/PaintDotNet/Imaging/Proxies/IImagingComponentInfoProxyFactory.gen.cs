/*
 * Turns an IObjectRef into an IImagingComponentInfoProxy by casting it to IImagingComponentInfo. A
 * reference of any other type makes the cast throw InvalidCastException. The options are passed on
 * unchanged.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging.Proxies;

#nullable enable

namespace PaintDotNet.Imaging.Proxies
{
    internal sealed class IImagingComponentInfoProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IImagingComponentInfoProxy((IImagingComponentInfo)objectRef, proxyOptions);
        }
    }
}

#nullable restore
