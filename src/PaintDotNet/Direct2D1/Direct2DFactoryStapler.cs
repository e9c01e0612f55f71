/*
 * Stores and retrieves the factory tied to an object by one of two routes. Objects implementing
 * IDirect2DFactoryStaplee hold it themselves; for every other object, the factory is kept as
 * attached data on its innermost reference under a private key. Storing and lookup choose the
 * route the same way, so a factory stapled by one is found by the other.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Helper methods for managing the "stapling" of a factory to an object.
/// This is how we ensure all native resources that require a factory have a factory.
/// </summary>
internal static class Direct2DFactoryStapler
{
    /// <summary>
    /// Only its identity matters: it is the key that marks the attached factory among an object's
    /// other attached data.
    /// </summary>
    private static readonly object attachedFactoryKey = new();

    public static void EnsureStapledTo(IObjectRef target, IDirect2DFactory factory)
    {
        factory.VerifyNotDisposed();

        using var factoryStaplee = target.TryCastOrCreateRefUnsafe<IDirect2DFactoryStaplee>();

        if (factoryStaplee.HasRef)
        {
            factoryStaplee.Ref.EnsureFactoryStapledTo(factory);
        }
        else
        {
            // The value stored is a new reference made by the callback from the passed factory,
            // not the caller's reference itself.
            _ = AttachedData.GetOrSetValue(
                target.GetInnermostRef(),
                attachedFactoryKey,
                factory,
                (object? _, object? factory) => ((IDirect2DFactory)factory!).CreateRef());
        }
    }

    public static unsafe void EnsureStapledTo(IObjectRef target, ID2D1Factory7* pFactory)
    {
        Validate.IsNotNull(pFactory);

        using var factoryStaplee = target.TryCastOrCreateRefUnsafe<IDirect2DFactoryStaplee>();

        if (factoryStaplee.HasRef)
        {
            factoryStaplee.Ref.EnsureFactoryStapledTo(pFactory);
        }
        else
        {
            // A raw pointer is wrapped in a temporary managed factory and stapled through the
            // managed overload.
            using var factory = ComObjectRef.CreateRef<IDirect2DFactory>(pFactory).NotNull();
            EnsureStapledTo(target, factory);
        }
    }

    public static RefHandle<IDirect2DFactory> TryGet(IObjectRef target)
    {
        using var factoryStaplee = target.TryCastOrCreateRefUnsafe<IDirect2DFactoryStaplee>();

        if (factoryStaplee.HasRef)
        {
            return factoryStaplee.Ref.TryGetStapledFactory();
        }
        else
        {
            if (!AttachedData.TryGetValue(target.GetInnermostRef(), attachedFactoryKey, out object? attachedFactory))
            {
                return default;
            }

            return new RefHandle<IDirect2DFactory>((IDirect2DFactory)attachedFactory, false);
        }
    }

    public static unsafe void TryGet(IObjectRef target, ID2D1Factory7** ppFactory)
    {
        // The output is cleared first so it stays null when neither route finds a factory.
        Validate.IsNotNull(ppFactory);
        *ppFactory = null;

        using var factoryStaplee = target.TryCastOrCreateRefUnsafe<IDirect2DFactoryStaplee>();

        if (factoryStaplee.HasRef)
        {
            factoryStaplee.Ref.TryGetStapledFactory(ppFactory);
        }
        else
        {
            var factory = TryGet(target);

            if (factory.HasRef)
            {
                using var spComObjectRef = factory.Ref.TryCastOrCreateRefUnsafe<IComObjectRef>();

                if (spComObjectRef.HasRef)
                {
                    spComObjectRef.Ref.GetInterface(ppFactory);
                }
            }
        }
    }
}
