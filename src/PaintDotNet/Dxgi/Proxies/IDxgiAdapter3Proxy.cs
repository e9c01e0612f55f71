/*
 * Wraps an IDxgiAdapter3 object in an ObjectRefProxy so that each member first runs the proxy's
 * own disposal check and then forwards the call unchanged to InnerRef. Outputs, parents and
 * descriptions come back exactly as the wrapped adapter returns them and are not wrapped again
 * here.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiAdapter3Proxy
    : ObjectRefProxy<IDxgiAdapter3>
    , IDxgiAdapter3
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter3Proxy(IDxgiAdapter3 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor and checks the adapter being wrapped rather than the
        // proxy, so its disposal state is tested once before any forwarded call can happen.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiQueryVideoMemoryInfo QueryVideoMemoryInfo(
        int nodeIndex,
        DxgiMemorySegmentGroup memorySegmentGroup)
    {
        VerifyNotDisposed();

        return InnerRef.QueryVideoMemoryInfo(
            nodeIndex,
            memorySegmentGroup);
    }

    public DxgiAdapterDescription2 Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    /// <summary>
    /// The older description shapes need explicit implementations because the public Description
    /// already uses the name for DxgiAdapterDescription2. Casting InnerRef to IDxgiAdapter1 makes
    /// the call bind to that interface's property rather than the newest one.
    /// </summary>
    DxgiAdapterDescription1 IDxgiAdapter1.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IDxgiAdapter1)InnerRef).Description;
        }
    }

    DxgiAdapterDescription IDxgiAdapter.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IDxgiAdapter)InnerRef).Description;
        }
    }

    /// <summary>
    /// The GUID is received and passed on as an in reference, and the nullable result is returned
    /// without any interpretation by the proxy.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public long? CheckInterfaceSupport(in Guid interfaceName)
    {
        VerifyNotDisposed();

        return InnerRef.CheckInterfaceSupport(
            in interfaceName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput GetOutput(int outputIndex)
    {
        VerifyNotDisposed();

        return InnerRef.GetOutput(outputIndex);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
