/*
 * Exposes a managed IDevelopRawNotificationCallback to native WIC code as
 * IWICDevelopRawNotificationCallback, forwarding each notification mask to the managed object.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Imaging;

[ComCallableWrapperImpl<IWICDevelopRawNotificationCallback, IDevelopRawNotificationCallback>]
internal partial struct CWICDevelopRawNotificationCallbackCcw
    : IComCallableWrapper<IDevelopRawNotificationCallback>
{
    public HRESULT Notify(uint notificationMask)
    {
        try
        {
            // The raw uint mask is cast straight to RawChangeNotification, so its bits must match
            // WIC's.
            GetObject().Notify((RawChangeNotification)notificationMask);
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            ExceptionTunnel.SetException(ex);
            return ex.HResult;
        }
    }

    [ModuleInitializer]
    internal static void Register()
    {
        // Registered when the module loads, keyed by the WIC interface IID.
        ComObject.RegisterCcwFactory<CWICDevelopRawNotificationCallbackCcw, IDevelopRawNotificationCallback>(TerraFX.Interop.Windows.Windows.__uuidof<IWICDevelopRawNotificationCallback>());
    }
}
