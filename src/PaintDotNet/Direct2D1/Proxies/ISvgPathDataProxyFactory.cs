/*
 * Creates an ISvgPathDataProxy for a generic object reference. The cast throws
 * InvalidCastException when the reference does not implement ISvgPathData, and it passes null on
 * to the constructor.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ISvgPathDataProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ISvgPathDataProxy((ISvgPathData)objectRef, proxyOptions);
    }
}
