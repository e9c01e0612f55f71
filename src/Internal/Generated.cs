/*
 * Maps a raw COM interface pointer to a managed wrapper or proxy object for a family of DXGI
 * interfaces, with one ComObjectRefFactory subclass per requested interface. Each TryCreateWrapper
 * reinterprets the void* as a TerraFX IUnknown* and offers it to candidate wrapper classes in a
 * fixed order, returning the first non-null result through the ?? operator, or null when no
 * candidate accepts it. Each TryCreateProxy walks the same candidates in the same order,
 * forwarding innerRef and proxyOptions to every attempt. Within a family, candidates run from the
 * highest numbered version down to the version the factory is named for, so the newest wrapper an
 * object fits is the one handed out.
 */
using System;

namespace Internal;

/// <summary>
/// Resolves IDxgiDebug requests. DxgiDebug1 is tried before DxgiDebug, so when DxgiDebug1 accepts
/// the pointer the caller receives that richer wrapper even though only the base interface was
/// asked for.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDebug_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    /// <summary>
    /// Returns null when neither candidate accepts the pointer. The pointer cast only reinterprets
    /// the address, so every candidate sees the same pointer value that was passed in as pUnknown.
    /// </summary>
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Casting the first operand to IObjectRef? gives the ?? chain one result type, since the
        // candidate classes differ. The ?? operator evaluates left to right and stops at the first
        // non-null value, so DxgiDebug.TryCreate runs only after DxgiDebug1.TryCreate has returned
        // null.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiDebug1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDebug.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    /// <summary>
    /// Builds a proxy around an existing innerRef instead of a fresh wrapper. Keep this candidate
    /// order in step with TryCreateWrapper, because if the two lists diverge, a wrapper and its
    /// proxy can come from different classes for the same pointer.
    /// </summary>
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Example: when DxgiDebug1.TryCreateProxy returns null, the call falls through to
        // DxgiDebug.TryCreateProxy with the same three arguments. If that also returns null, the
        // method returns null.
        return PaintDotNet.Dxgi.DxgiDebug1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDebug.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDebug1 requests with a single candidate and no fallback. A pointer that DxgiDebug1
/// rejects yields null here even if DxgiDebug would accept it, unlike the IDxgiDebug factory above.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDebug1_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // With no ?? chain there are no operand types to unify, so the candidate's result is
        // returned without a cast.
        return PaintDotNet.Dxgi.DxgiDebug1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    /// <summary>
    /// Gives a proxy only through DxgiDebug1, which mirrors the single-candidate wrapper method
    /// above.
    /// </summary>
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Dxgi.DxgiDebug1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDevice requests with five candidates, DxgiDevice4 down to DxgiDevice. This is the
/// widest range among the device factories, so any object that one of the five accepts gets a
/// wrapper.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDevice_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Trace: for an object that DxgiDevice4 and DxgiDevice3 reject but DxgiDevice2 accepts,
        // three TryCreate calls run and the DxgiDevice2 wrapper is returned, while DxgiDevice1 and
        // DxgiDevice are never called. Moving DxgiDevice to the front would return the base
        // wrapper for every object it accepts, and the newer candidates would no longer be
        // reached.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // At most five TryCreateProxy calls run. Each rejection moves one version lower, and
        // innerRef and proxyOptions pass through unchanged.
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Same as the IDxgiDevice factory without its last candidate. The chain ends at DxgiDevice1, so an
/// object that only DxgiDevice accepts yields null here.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDevice1_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Four candidates, so at most four TryCreate calls, newest first.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Matches the four-step wrapper order: DxgiDevice4, DxgiDevice3, DxgiDevice2, then
        // DxgiDevice1.
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDevice2 requests and tries only DxgiDevice4, DxgiDevice3 and DxgiDevice2. An object
/// that fits only DxgiDevice1 or DxgiDevice gets no wrapper from this factory.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDevice2_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Example: an object that DxgiDevice4 rejects and DxgiDevice3 accepts costs two calls and
        // comes back as a DxgiDevice3 wrapper.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Same three candidates in the same order as the wrapper chain above.
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDevice3 requests with two candidates, DxgiDevice4 and then DxgiDevice3.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDevice3_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Returns null only when both DxgiDevice4 and DxgiDevice3 reject the pointer.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Two-step proxy chain that matches the wrapper method.
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDevice3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDevice4 requests with a single candidate. This is the end of the device range, so
/// there is nothing newer to try first and nothing older to fall back to.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDevice4_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Returns DxgiDevice4's result directly, null included.
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown);
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Dxgi.DxgiDevice4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiDeviceSubObject requests with eleven candidates spread across three families:
/// resources, then surfaces, then swap chains, each tried from its highest number down. The plain
/// DxgiDeviceSubObject wrapper comes last as the catch-all.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiDeviceSubObject_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Order across families matters. An object that both a resource class and a surface class
        // accept is wrapped as a resource, because resources come first. Swap chain candidates are
        // reached only after all five resource and surface attempts return null, and
        // DxgiDeviceSubObject only after all ten others fail.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiResource1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiResource.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSurface2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSurface1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSurface.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSwapChain4.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSwapChain3.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSwapChain2.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSwapChain1.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiSwapChain.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiDeviceSubObject.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    /// <summary>
    /// Proxy counterpart of the eleven-step chain. Reordering one list without the other lets the
    /// wrapper and the proxy for one pointer come from different families.
    /// </summary>
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Up to eleven TryCreateProxy calls can run before null is returned. The final
        // DxgiDeviceSubObject attempt is the last chance of getting a proxy.
        return PaintDotNet.Dxgi.DxgiResource1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiResource.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSurface2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSurface1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSurface.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSwapChain4.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSwapChain3.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSwapChain2.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSwapChain1.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiSwapChain.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiDeviceSubObject.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiFactory requests with eight candidates, DxgiFactory7Impl down to DxgiFactoryImpl.
/// It is the only factory-family entry whose chain reaches DxgiFactoryImpl.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiFactory_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Trace: an object that DxgiFactory7Impl and DxgiFactory6Impl reject but DxgiFactory5Impl
        // accepts costs three TryCreate calls and yields the DxgiFactory5Impl wrapper. The
        // remaining five candidates are never called.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactoryImpl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Eight-step proxy chain in the same order as the wrapper chain, with innerRef and
        // proxyOptions forwarded to each step.
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactoryImpl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Same as the IDxgiFactory factory without DxgiFactoryImpl. Seven candidates end at
/// DxgiFactory1Impl, so an object that only DxgiFactoryImpl accepts yields null here.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiFactory1_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // At most seven TryCreate calls run, from DxgiFactory7Impl down to DxgiFactory1Impl.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Seven-step proxy chain that mirrors the wrapper order.
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory1Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiFactory2 requests with six candidates, DxgiFactory7Impl down to DxgiFactory2Impl.
/// Each factory-family entry drops the lowest candidate of the one before it.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiFactory2_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Returns null when all six candidates reject the pointer, even if DxgiFactory1Impl or
        // DxgiFactoryImpl would accept it.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Six-step proxy chain in the wrapper's order.
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory2Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiFactory3 requests with five candidates, DxgiFactory7Impl down to DxgiFactory3Impl.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiFactory3_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Example: an object that only DxgiFactory3Impl accepts runs all five TryCreate calls, and
        // the last one supplies the result.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Five-step proxy chain, same order as the wrapper chain.
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory3Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}

/// <summary>
/// Handles IDxgiFactory4 requests with four candidates: DxgiFactory7Impl, DxgiFactory6Impl,
/// DxgiFactory5Impl, then DxgiFactory4Impl.
/// </summary>
internal sealed class PaintDotNet_Dxgi_IDxgiFactory4_Factory : global::PaintDotNet.Interop.ComObjectRefFactory
{
    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Returns null when all four candidates reject the pointer. Older factory classes are not
        // consulted here.
        return ((global::PaintDotNet.ComponentModel.IObjectRef?)PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreate((TerraFX.Interop.Windows.IUnknown*)pUnknown));
    }

    public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(global::PaintDotNet.ComponentModel.IObjectRef innerRef, void* pUnknown, Type interfaceType, global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        // Four-step proxy chain matching the wrapper order. The first non-null proxy wins, or null
        // is returned after DxgiFactory4Impl.
        return PaintDotNet.Dxgi.DxgiFactory7Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory6Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory5Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Dxgi.DxgiFactory4Impl.TryCreateProxy(innerRef, (TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
    }
}
