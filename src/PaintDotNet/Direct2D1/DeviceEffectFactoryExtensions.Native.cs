using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal static partial class DeviceEffectFactoryExtensions
{
    /// <summary>
    /// Asks the native object behind the factory to make the effect: a device context or an effect
    /// context, the two Direct2D interfaces that create effects. Returns E_NOTIMPL when the factory
    /// wraps neither, so that the caller falls back to the factory's managed CreateEffect.
    /// </summary>
    private static unsafe HRESULT TryCreateEffectViaNative(IDeviceEffectFactory factory, in DeviceEffectID effectID, ID2D1Effect** ppEffect)
    {
        using var comObjectRef = factory.TryCastOrCreateRefUnsafe<IComObjectRef>();
        if (!comObjectRef.HasRef)
        {
            return E.E_NOTIMPL;
        }

        Guid classID = effectID;

        using ComPtr<ID2D1DeviceContext> pDeviceContext = default;
        if (comObjectRef.Ref.TryGetInterface(&pDeviceContext))
        {
            return pDeviceContext.Get()->CreateEffect(&classID, ppEffect);
        }

        using ComPtr<ID2D1EffectContext> pEffectContext = default;
        if (comObjectRef.Ref.TryGetInterface(&pEffectContext))
        {
            return pEffectContext.Get()->CreateEffect(&classID, ppEffect);
        }

        return E.E_NOTIMPL;
    }
}
