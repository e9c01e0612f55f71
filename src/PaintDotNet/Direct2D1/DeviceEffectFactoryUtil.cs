/*
 * Finds the Direct2D factory behind an effect factory by trying cheaper sources in order. These
 * are a Factory property on the factory or its innermost reference, a Direct2D resource view of
 * the innermost reference, a stapled factory, and then a tunneled one. Only when all of these come
 * up empty does it create a Flood effect and take its factory, throwing if that creation fails.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1;

internal static class DeviceEffectFactoryUtil
{
    public static RefHandle<IDirect2DFactory> GetDirect2DFactory(IDeviceEffectFactory effectFactory)
    {
        // fast path for IFactoryProperty
        if (effectFactory is IFactoryProperty effectFactoryFactoryProp)
        {
            return new(effectFactoryFactoryProp.Factory);
        }

        // fast path for innermost IFactoryProperty
        var innermostEffectFactory = effectFactory.GetInnermostRef();
        // The outer factory may be a wrapper, so the remaining checks all look at the innermost
        // reference instead.
        if (innermostEffectFactory is IFactoryProperty innermostEffectFactoryFactoryProp)
        {
            return new(innermostEffectFactoryFactoryProp.Factory);
        }

        // fast path for ID2D1Resource
        using var direct2DResourceRef = innermostEffectFactory.TryCastOrCreateRefUnsafe<IDirect2DResource>();
        if (direct2DResourceRef.HasRef)
        {
            var direct2DResource = direct2DResourceRef.Ref;
            return new(direct2DResource.Factory);
        }

        // check for stapled factory
        var staplerFactoryRefHandle = Direct2DFactoryStapler.TryGet(innermostEffectFactory);
        if (staplerFactoryRefHandle.HasRef)
        {
            return staplerFactoryRefHandle;
        }

        // check for tunnel factory
        var tunneledFactoryRefHandle = Direct2DFactoryTunnel.TryGet();
        if (tunneledFactoryRefHandle.HasRef)
        {
            return tunneledFactoryRefHandle;
        }

        // give up and create an effect i.e. the slow path
        var exTunnel = new ExceptionTunnel();
        using (exTunnel)
        {
            var hr = effectFactory.TryCreateEffect(DeviceEffectIDs.Flood, out var floodEffect);
            exTunnel.ThrowOnError(hr);
            using (floodEffect)
            {
                // A separate reference is created because floodEffect is disposed when this block
                // exits.
                var factoryRef = floodEffect.Factory.CreateRef();
                return new(factoryRef, true);
            }
        }
    }
}
