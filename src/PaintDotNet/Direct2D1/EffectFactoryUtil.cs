/*
 * Resolves the Direct2D factory behind an effect factory by trying sources in order and returning
 * the first hit in a RefHolder. The sources are a Factory property on the object or its innermost
 * reference, that reference's Factory when it casts to a resource, a factory stapled to it, the
 * current thread's tunnel, and finally a temporary Flood effect.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;

namespace PaintDotNet.Direct2D1;

internal static class EffectFactoryUtil
{
    public static RefHolder<IDirect2DFactory1> GetDirect2DFactory(IEffectFactory effectFactory)
    {
        effectFactory.IsNotNull();

        if (effectFactory is IFactoryProperty1 factoryProperty)
        {
            return new RefHolder<IDirect2DFactory1>(factoryProperty.Factory);
        }

        IObjectRef? effectFactoryRef = effectFactory as IObjectRef;
        IObjectRef? unwrappedRef = (effectFactory is IObjectRef)
            ? effectFactoryRef!.GetInnermostRef()
            : null;

        if (unwrappedRef is IFactoryProperty1 factoryProperty2)
        {
            return new RefHolder<IDirect2DFactory1>(factoryProperty2.Factory);
        }

        if (unwrappedRef is not null)
        {
            using (RefHolder<IResource> resourceRef = unwrappedRef.TryCastOrCreateRef<IResource>())
            {
                if (resourceRef.HasRef)
                {
                    return new RefHolder<IDirect2DFactory1>(resourceRef.Ref.Factory);
                }
            }
        }

        // This branch, the tunnel branch and the final branch pass true to RefHolder, unlike the
        // earlier property-based branches.
        if (Direct2DFactoryStapler.TryGet(unwrappedRef!) is IDirect2DFactory1 factory1)
        {
            return new RefHolder<IDirect2DFactory1>(factory1, true);
        }

        if (Direct2DFactoryTunnel.TryGet() is IDirect2DFactory1 factory2)
        {
            return new RefHolder<IDirect2DFactory1>(factory2, true);
        }

        return new RefHolder<IDirect2DFactory1>(GetDirect2DFactoryIndirect(effectFactory), true);
    }

    private static IDirect2DFactory1 GetDirect2DFactoryIndirect(IEffectFactory effectFactory)
    {
        // This is the last resort. It creates a Flood effect only to read its Factory. If creation
        // fails, ThrowIfError throws, and the effect is disposed once a new factory reference has
        // been taken.
        InteropErrorInfo result = effectFactory.TryCreateEffect(EffectIDs.Flood, out IEffect? effect);
        result.ThrowIfError();
        using (effect)
        {
            return effect.Factory.CreateRef();
        }
    }
}
