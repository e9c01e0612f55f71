/*
 * Wraps an ICompositionDeviceDebug in the ObjectRefProxy base, implements the same interface and
 * declares only a constructor.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionDeviceDebug"/>
internal sealed class ICompositionDeviceDebugProxy
    : ObjectRefProxy<ICompositionDeviceDebug>,
    ICompositionDeviceDebug
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionDeviceDebugProxy(
        ICompositionDeviceDebug objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped debug object after the base constructor has run.
        objectRef.VerifyNotDisposed();
    }
}
