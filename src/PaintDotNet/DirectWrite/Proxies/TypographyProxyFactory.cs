/*
 * Creates a TypographyProxy for an IObjectRef. The cast throws InvalidCastException if the object
 * does not implement ITypography.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite.Proxies;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    internal sealed class TypographyProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new TypographyProxy(
                (ITypography)objectRef,
                proxyOptions);
        }
    }
}
