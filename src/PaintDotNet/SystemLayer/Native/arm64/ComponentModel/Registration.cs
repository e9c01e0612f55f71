/*
 * Nine sealed factories, one per interface, each override two methods of ComObjectRefFactory.
 * TryCreateProxy hands an existing inner reference, the raw IUnknown pointer and the proxy options
 * to one ComObjectRef proxy creator. TryCreateWrapper hands only the pointer to the matching
 * wrapper creator. The classes hold no fields, so they share no state and their methods can be
 * called in any order. In every case the result is exactly what the single creator returns.
 */
using PaintDotNet.Animation;
using PaintDotNet.Animation.Transitions;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Rendering.Gdi;
using PaintDotNet.SystemLayer.Native.arm64.Animation;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;
using PaintDotNet.SystemLayer.Native.arm64.Rendering;
using PaintDotNet.SystemLayer.Native.arm64.Rendering.Direct2D1;
using System;


namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

using IUnknown = global::TerraFX.Interop.Windows.IUnknown;

/// <summary>
/// Each factory below maps one interface type to its proxy and wrapper creators and ignores
/// interfaceType, so it must be registered only for that interface.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationInterpolator_Factory
    : ComObjectRefFactory
{
    /// <summary>
    /// Every argument but interfaceType is forwarded unchanged, so the options the caller chose
    /// reach the creator as passed.
    /// </summary>
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // The null check always passes; it keeps the same shape as factories that try several
        // creators in turn.
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            objectRefProxy = ComObjectRef.CreateAnimationInterpolatorProxy(innerRef, pUnknown, proxyOptions);
        }

        // No try block wraps the call, so an exception from the creator reaches the caller of
        // TryCreateProxy instead of turning into a null result.
        return objectRefProxy;
    }

    /// <summary>
    /// May return null when the creator cannot wrap the pointer, following the Try contract.
    /// </summary>
    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        // Starting at null makes the next check true, so on the wrapper path the creator also runs
        // on every call.
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            // The wrapper path takes no inner reference or options; a wrapper is built from the
            // pointer alone, while a proxy also receives an existing inner reference.
            objectRef = ComObjectRef.CreateAnimationInterpolatorWrapper(pUnknown);
        }

        // The nullable return type lets a null from the creator pass straight through, so callers
        // of this Try method must check for it.
        return objectRef;
    }
}

/// <summary>
/// Same pattern as above, for the animation manager interface.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationManager_Factory
    : ComObjectRefFactory
{
    /// <summary>
    /// This has the same shape as the interpolator factory above, and only the creator names
    /// differ, so a change to one factory's flow has to be copied to all nine to keep them
    /// consistent.
    /// </summary>
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            // Both creators in this class name the animation manager; pairing creators of
            // different interfaces in one factory would give mismatched proxy and wrapper types
            // for the same registration.
            objectRefProxy = ComObjectRef.CreateAnimationManagerProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            objectRef = ComObjectRef.CreateAnimationManagerWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for storyboards.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationStoryboard_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            // The storyboard proxy receives innerRef, pUnknown and proxyOptions in the same order
            // as in every other factory.
            objectRefProxy = ComObjectRef.CreateAnimationStoryboardProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            // Only pUnknown is passed, so the factory needs no state beyond the arguments of this
            // call.
            objectRef = ComObjectRef.CreateAnimationStoryboardWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for animation timers.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationTimer_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            objectRefProxy = ComObjectRef.CreateAnimationTimerProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            // The timer wrapper is built from the raw pointer only, like every wrapper in this
            // file.
            objectRef = ComObjectRef.CreateAnimationTimerWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for transitions.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationTransition_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            objectRefProxy = ComObjectRef.CreateAnimationTransitionProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            // The returned object goes to the caller as is, with no check against interfaceType.
            objectRef = ComObjectRef.CreateAnimationTransitionWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for transition factories.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationTransitionFactory_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            // CreateAnimationTransitionFactoryProxy is a different creator from
            // CreateAnimationTransitionProxy above; the two factory classes differ only in which
            // pair of creators they call.
            objectRefProxy = ComObjectRef.CreateAnimationTransitionFactoryProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            objectRef = ComObjectRef.CreateAnimationTransitionFactoryWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for the transition library.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationTransitionLibrary_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            objectRefProxy = ComObjectRef.CreateAnimationTransitionLibraryProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            objectRef = ComObjectRef.CreateAnimationTransitionLibraryWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for animation variables.
/// </summary>
public sealed unsafe class PaintDotNet_Animation_IAnimationVariable_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            // The factory keeps no copy of the result, so any caching of proxies is left to the
            // creator or the caller.
            objectRefProxy = ComObjectRef.CreateAnimationVariableProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            objectRef = ComObjectRef.CreateAnimationVariableWrapper(pUnknown);
        }

        return objectRef;
    }
}

/// <summary>
/// Same pattern, for the generic object reference interface, used when no more specific factory
/// matches.
/// </summary>
public sealed unsafe class PaintDotNet_ComponentModel_IComObjectRef_Factory
    : ComObjectRefFactory
{
    public override IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, global::System.Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? objectRefProxy = null;
        if (objectRefProxy == null)
        {
            // The proxy for IComObjectRef itself uses the same three-argument call as the
            // animation interfaces.
            objectRefProxy = ComObjectRef.CreateComObjectRefProxy(innerRef, pUnknown, proxyOptions);
        }

        return objectRefProxy;
    }

    public override IObjectRef? TryCreateWrapper(IUnknown* pUnknown, global::System.Type interfaceType)
    {
        IObjectRef? objectRef = null;
        if (objectRef == null)
        {
            // The IComObjectRef wrapper is built from the pointer alone, like the other eight
            // wrappers.
            objectRef = ComObjectRef.CreateComObjectRefWrapper(pUnknown);
        }

        return objectRef;
    }
}
