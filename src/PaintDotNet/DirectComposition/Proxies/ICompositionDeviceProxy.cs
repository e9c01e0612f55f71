/*
 * Wraps an ICompositionDevice and forwards its one declared method, CheckDeviceState, to InnerRef
 * after running a disposal check on the proxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.DirectComposition.Proxies;

///<inheritdoc cref="ICompositionDevice"/>
internal sealed class ICompositionDeviceProxy
    : ObjectRefProxy<ICompositionDevice>,
    ICompositionDevice
{
    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositionDeviceProxy(
        ICompositionDevice objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor and checks the wrapped device.
        objectRef.VerifyNotDisposed();
    }

    ///<inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool CheckDeviceState()
    {
        // The boolean from InnerRef is returned unchanged.
        this.VerifyNotDisposed();
        return InnerRef.CheckDeviceState();
    }
}
