using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

#if ALLOW_DRAW_AND_COPY_DEVICE_CONTEXT
/// <inheritdoc cref="ICompositionRectangleClip"/>
internal sealed class ICompositionRectangleClipProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the object does not implement
        // ICompositionRectangleClip.
        return new ICompositionRectangleClipProxy((ICompositionRectangleClip)objectRef, proxyOptions);
    }
}
#endif
