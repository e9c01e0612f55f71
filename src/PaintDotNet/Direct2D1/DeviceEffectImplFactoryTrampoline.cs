/*
 * Serves a native stdcall callback that gives Direct2D a new effect implementation as an IUnknown
 * pointer. CreateEffect builds the object, takes its IUnknown, staples the current Direct2D
 * factory to it when one exists, and returns S_OK; other than critical ones, exceptions are stored
 * in ExceptionTunnel and returned as their HRESULT.
 */
using System;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal sealed partial class DeviceEffectImplFactoryTrampoline
{
    private readonly DeviceEffectImplFactory effectImplFactory;
    private readonly CreateEffectDelegate createEffectDelegate;
    
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private unsafe delegate HRESULT CreateEffectDelegate(IUnknown** ppEffectImpl);
    
    private unsafe HRESULT CreateEffect(
        IUnknown** ppEffectImpl)
    {
        try
        {
            Validate.IsNotNull(ppEffectImpl);
            *ppEffectImpl = default;

            var newEffect = this.effectImplFactory();
            ComPtr<IUnknown> pUnknown = default;
            try
            {
                ComObject.GetIUnknown(newEffect, &pUnknown).ThrowOnError();

                using var d2dFactory = Direct2DFactoryTunnel.TryGet();

                if (d2dFactory.Ref is not null)
                {
                    Direct2DFactoryStapler.EnsureStapledTo(newEffect, d2dFactory.Ref);
                }

                newEffect.Dispose();
                *ppEffectImpl = pUnknown.Detach();

                return S.S_OK;
            }
            finally
            {
                pUnknown.Dispose();
            }
        }
        catch (Exception ex)
        {
            if (ExceptionUtil.IsCriticalException(ex))
            {
                throw;
            }

            ExceptionTunnel.SetException(ex);
            return (HRESULT)ex.HResult;
        }
    }
}
