/*
 * Wraps an IDxgiOutputDuplication object reference so it can be handed out through the same
 * interface. Description and GetParent each call VerifyNotDisposed on the proxy before reading
 * from InnerRef, and the internal-only member forwards the same way.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiOutputDuplicationProxy
    : ObjectRefProxy<IDxgiOutputDuplication>,
        IDxgiOutputDuplication
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutputDuplicationProxy(IDxgiOutputDuplication objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped reference after the base constructor has stored it; the later members
        // check the proxy instead.
        objectRef.VerifyNotDisposed();
    }

    public DxgiOutputDuplicationDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
