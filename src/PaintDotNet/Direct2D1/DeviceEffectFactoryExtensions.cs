/*
 * Tries to create an effect by ID, reporting failure as an HRESULT with a null effect instead of
 * throwing. A factory backed by a COM object is tried natively first. Only E_NOTIMPL from that
 * path falls through to the managed CreateEffect.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal static partial class DeviceEffectFactoryExtensions
{
    internal static unsafe HRESULT TryCreateEffect(this IDeviceEffectFactory factory, in DeviceEffectID effectID, out IDeviceEffect? effect)
    {
        using var pD2D1EffectFactory = factory.TryCastOrCreateRefUnsafe<IComObjectRef>();
        if (pD2D1EffectFactory.HasRef)
        {
            using var pD2D1Effect = new ComPtr<TerraFX.Interop.DirectX.ID2D1Effect>();
            HRESULT hr = TryCreateEffectViaNative(factory, in effectID, pD2D1Effect.GetAddressOf());

            if (hr.SUCCEEDED)
            {
                effect = ComObjectRef.CreateRef<IDeviceEffect>(pD2D1Effect);
                return hr;
            }
            else if (hr != E.E_NOTIMPL)
            {
                effect = null;
                return hr;
            }
        }

        // Non-critical exceptions become their HResult; critical ones still propagate.
        try
        {
            effect = factory.CreateEffect(in effectID);
            return S.S_OK;
        }
        catch (Exception ex) when (!ExceptionUtil.IsCriticalException(ex))
        {
            effect = null;
            return (HRESULT)ex.HResult;
        }
    }
}
