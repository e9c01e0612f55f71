/*
 * Supplies the factory that turns an untyped IObjectRef into a ColorContextProxy by casting it to
 * IColorContext, a cast that throws InvalidCastException for any other object type.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ColorContextProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            return new ColorContextProxy((IColorContext)objectRef, proxyOptions);
        }
    }
}
