/*
 * Builds an IGeometrySinkProxy from an IObjectRef, with a cast that throws when the object is not
 * an IGeometrySink.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IGeometrySinkProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IGeometrySinkProxy((IGeometrySink)objectRef, proxyOptions);
        }
    }
}
