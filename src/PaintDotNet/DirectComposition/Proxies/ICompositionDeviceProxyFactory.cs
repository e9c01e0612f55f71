/*
 * Creates an ICompositionDeviceProxy from an object reference, casting it to ICompositionDevice.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionDevice"/>
internal sealed class ICompositionDeviceProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // An object that does not implement ICompositionDevice makes this cast throw
        // InvalidCastException.
        return new ICompositionDeviceProxy((ICompositionDevice)objectRef, proxyOptions);
    }
}
