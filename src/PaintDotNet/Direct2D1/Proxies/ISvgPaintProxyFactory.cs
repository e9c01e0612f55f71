/*
 * Builds an ISvgPaintProxy from a general IObjectRef by casting it to ISvgPaint, which throws
 * InvalidCastException for any other type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISvgPaintProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new ISvgPaintProxy((ISvgPaint)objectRef, proxyOptions);
        }
    }
}
