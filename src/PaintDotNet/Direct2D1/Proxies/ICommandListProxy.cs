/*
 * Wraps an ICommandList so that closing it, streaming it into a sink and reaching its factory all
 * go through a proxy that calls VerifyNotDisposed before forwarding to InnerRef.
 */
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ICommandListProxy
    : ObjectRefProxy<ICommandList>,
      ICommandList
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICommandListProxy(ICommandList objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Close()
    {
        VerifyNotDisposed();
        // The proxy tracks no closed state; any rule about calling Close before Stream is left to
        // InnerRef.
        InnerRef.Close();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Stream(ICommandSink sink)
    {
        VerifyNotDisposed();
        // The sink reaches InnerRef unchanged; it is not wrapped in a proxy here.
        InnerRef.Stream(sink);
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
