/*
 * Exposes a managed multithread object as a native ID2D1Multithread, forwarding the protection
 * query and the Enter and Leave calls.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

[ComCallableWrapperImpl<ID2D1Multithread, IDirect2DMultithread>]
unsafe partial struct CD2D1MultithreadCcw
    : ID2D1Multithread.Interface
{
    public BOOL GetMultithreadProtected()
    {
        try
        {
            return this.GetObject().IsMultithreadProtected;
        }
        catch (Exception ex)
        {
            // The exception is stored in the tunnel instead of crossing the native boundary, and
            // the query reports false.
            ExceptionTunnel.SetException(ex);
            return false;
        }
    }

    public void Enter()
    {
        try
        {
            this.GetObject().Enter();
        }
        catch (Exception ex)
        {
            // Enter and Leave return void, so the tunnel is the only trace of a failure.
            ExceptionTunnel.SetException(ex);
        }
    }

    public void Leave()
    {
        try
        {
            this.GetObject().Leave();
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
        }
    }
}
