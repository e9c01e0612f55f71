/*
 * Builds an ICompositionDeviceDebugProxy for an object reference after casting it to
 * ICompositionDeviceDebug.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionDeviceDebug"/>
internal sealed class ICompositionDeviceDebugProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when the object does not implement
        // ICompositionDeviceDebug.
        return new ICompositionDeviceDebugProxy((ICompositionDeviceDebug)objectRef, proxyOptions);
    }
}
