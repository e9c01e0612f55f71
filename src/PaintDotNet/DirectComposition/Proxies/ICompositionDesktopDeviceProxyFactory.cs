using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

/// <inheritdoc cref="ICompositionDesktopDevice"/>
internal sealed class ICompositionDesktopDeviceProxyFactory : ObjectRefProxyFactory
{
    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if the factory is handed an object that does not
        // implement ICompositionDesktopDevice; the factory never falls back to another proxy type.
        return new ICompositionDesktopDeviceProxy((ICompositionDesktopDevice)objectRef, proxyOptions);
    }
}
