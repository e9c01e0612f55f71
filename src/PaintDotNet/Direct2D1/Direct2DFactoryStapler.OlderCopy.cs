/*
 * Pins a Direct2D factory to an object reference so it can be looked up later, keyed by one
 * private static object. Both methods first unwrap the target to its innermost reference.
 * Containers store the factory through their own attach API, and any other object goes through
 * AttachedData.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;

namespace PaintDotNet.Direct2D1;

internal static class Direct2DFactoryStapler
{
    public static void EnsureStapledTo(IObjectRef target, IDirect2DFactory1 factory)
    {
        Validate.Begin()
            .IsNotNull(target)
            .IsNotNull(factory)
            .Check();

        IObjectRef unwrapped = target.GetInnermostRef();
        if (unwrapped is IObjectRefContainer refContainer)
        {
            refContainer.TryAttachObjectRef(attachedFactoryKey, factory);
        }
        else
        {
            // GetOrSetValue creates a new factory reference only when no value is stored under the
            // key yet, so a second call keeps the first factory.
            _ = AttachedData.GetOrSetValue(
                unwrapped,
                attachedFactoryKey,
                () => factory.CreateRef());
        }
    }

    public static IDirect2DFactory1? TryGet(IObjectRef target)
    {
        target.IsNotNull();

        IObjectRef unwrapped = target.GetInnermostRef();
        if (unwrapped is IObjectRefContainer refContainer)
        {
            return refContainer.TryGetAttachedObjectRef<IDirect2DFactory1>(attachedFactoryKey, out var factory) == true
                ? factory
                : null;
        }
        else if (AttachedData.TryGetValue(unwrapped, attachedFactoryKey, out var factoryObj))
        {
            // Hands back a fresh reference rather than the stored one, so the attached factory
            // stays alive after the caller disposes its copy.
            return ((IDirect2DFactory1)factoryObj).CreateRef();
        }

        return null;
    }

    private static readonly object attachedFactoryKey = new();
}
