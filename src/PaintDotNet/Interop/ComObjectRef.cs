using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop.Proxies;
using PaintDotNet.Runtime;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Threading;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Interop;

[ComObjectRefImpl<IUnknown>]
internal partial class ComObjectRef : RefTrackedObject, IComObjectRef
{
    #region ComObjectRefFactories

    /// <summary>
    /// One wrapper per native object identity is kept here, so every CreateRef path for the same
    /// object yields the same managed reference.
    /// </summary>
    private static readonly ComObjectRefIdentityMap rcwMap = new();
    private static readonly Lock factoryMapsSync = new();
    private static ComObjectRefFactoryMap[] factoryMaps = [];

    public static void RegisterFactoryMap(
        ComObjectRefFactoryMap factoryMap)
    {
        // Writers take the lock and publish a new array, so readers can enumerate factoryMaps
        // without locking and never see a half-filled array.
        using var _ = factoryMapsSync.EnterScope();
        var newFactoryMaps = factoryMaps;
        var length = newFactoryMaps.Length;
        // Resizing a copy rather than the shared array keeps any enumeration already running over
        // the old array unaffected.
        Array.Resize(ref newFactoryMaps, length + 1);
        newFactoryMaps[length] = factoryMap;
        factoryMaps = newFactoryMaps;
    }

    public static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        // Maps are tried in registration order and the first non-null proxy wins, so an earlier
        // map takes precedence for the same interface type.
        foreach (var factoryMap in factoryMaps)
        {
            var factory = factoryMap.TryGetFactory(interfaceType);
            if (factory is not null)
            {
                var proxy = factory.TryCreateProxy(
                    innerRef,
                    pUnknown,
                    interfaceType,
                    proxyOptions);
                if (proxy is not null)
                {
                    return proxy;
                }
            }
        }

        return null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateProxy(
            innerRef,
            pUnknown,
            interfaceType,
            proxyOptions)
            ?? CreateProxyError(interfaceType);
    }

    [System.Diagnostics.CodeAnalysis.DoesNotReturn]
    private static IObjectRefProxy CreateProxyError(Type interfaceType)
    {
        throw new InterfaceNotSupportedException(interfaceType);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe IObjectRef CreateWrapper(void* pUnknown, Type interfaceType)
    {
        return TryCreateWrapper(pUnknown, interfaceType)
            ?? CreateWrapperError(interfaceType);
    }

    private static IObjectRef CreateWrapperError(Type interfaceType)
    {
        throw new InterfaceNotSupportedException(interfaceType);
    }

    public static unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Same first-match order as TryCreateProxy; a factory that returns null lets later maps
        // try the same type.
        foreach (var factoryMap in factoryMaps)
        {
            var factory = factoryMap.TryGetFactory(interfaceType);
            if (factory is not null)
            {
                var wrapper = factory.TryCreateWrapper(pUnknown, interfaceType);
                if (wrapper is not null)
                {
                    return wrapper;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same as <see cref="CreateRef(void*, Type)"/> except this method
    /// will return <see langword="null"/> if the interface type isn't
    /// supported.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe IObjectRef? TryCreateRef(void* pUnknown, Type interfaceType)
    {
        if (pUnknown == null)
        {
            return null;
        }

        // The identity map is asked instead of building a wrapper directly, so repeated calls for
        // one object return the same reference.
        return rcwMap.TryCreateObjectRef((IUnknown*)pUnknown, interfaceType);
    }

    /// <summary>
    /// Same as <see cref="CreateRef(void*, Type)"/> except this method
    /// will return <see langword="null"/> if the interface type isn't
    /// supported.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TInterface? TryCreateRef<TInterface>(void* pUnknown)
        where TInterface : class, IObjectRef
    {
        return (TInterface?)TryCreateRef(pUnknown, typeof(TInterface));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe IObjectRef? CreateRef(void* pUnknown, Type interfaceType)
    {
        // A null pointer gives null, not an exception, even though this is the throwing variant.
        if (pUnknown == null)
        {
            return null;
        }

        return TryCreateRef(pUnknown, interfaceType)
            ?? CreateRefError(interfaceType);
    }

    private static IObjectRef CreateRefError(Type interfaceType)
    {
        throw new InterfaceNotSupportedException(interfaceType);
    }

    /// <summary>
    /// Given a builtin COM interface pointer of a known type, create a reference to its
    /// underlying object that properly reflects the identity that the object
    /// will use when tracking RCWs.
    /// </summary>
    /// <param name="pUnknown">A pointer to an IUnknown.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TInterface CreateRef<TInterface>(void* pUnknown)
        where TInterface : class, IObjectRef
    {
        // A null pointer makes this return null despite the non-nullable return type.
        return (TInterface)CreateRef(pUnknown, typeof(TInterface));
    }

    #endregion
}

internal partial class ComObjectRef
{
    private unsafe IUnknown* pObject;
    private long memoryPressure;

    public unsafe ComObjectRef(IUnknown* pObject)
    {
        Validate.IsNotNull(pObject, nameof(pObject));
        // The wrapper owns one native reference from here on; Dispose releases exactly that one.
        pObject->AddRef();
        this.pObject = pObject;
        // Keeps this object reachable until the pointer is stored, so a finalizer cannot release
        // it before the AddRef is recorded.
        GC.KeepAlive(this);
    }

    protected override unsafe void Dispose(bool disposing)
    {
        try
        {
            var pObject = this.pObject;
            // The field is cleared before release, so a second Dispose sees null and never
            // releases twice.
            this.pObject = null;
            if (pObject != null)
            {
                try
                {
                    OnBeforeFinalRelease(pObject, disposing);
                }
                finally
                {
                    // Stays null if Release throws, which OnAfterFinalRelease reports as an
                    // unspecified count.
                    uint? finalRefCount = null;
                    try
                    {
                        finalRefCount = pObject->Release();
                    }
                    finally
                    {
                        OnAfterFinalRelease(disposing, finalRefCount);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Critical exceptions are swallowed only during process shutdown; every other failure
            // propagates.
            bool rethrow = !(Environment.HasShutdownStarted && ExceptionUtil.IsCriticalException(ex));
            if (rethrow)
            {
                throw;
            }
        }
        finally
        {
            // The exchange zeroes the total, so pressure added through AddMemoryPressure is
            // removed once even if Dispose runs again.
            long pressure = Interlocked.Exchange(ref memoryPressure, 0L);
            if (pressure > 0L)
            {
                GCUtil.RemoveMemoryPressure(pressure);
            }
        }

        base.Dispose(disposing);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected unsafe void* DangerousGetNativeObjectNoAddRef()
    {
        return pObject;
    }

    internal void AddMemoryPressure(long bytes)
    {
        // Zero and negative sizes are ignored, so the tracked total never decreases before
        // Dispose.
        if (bytes > 0L)
        {
            GCUtil.AddMemoryPressure(bytes);
            Interlocked.Add(ref memoryPressure, bytes);
        }
    }
}

internal partial class ComObjectRef
{
    public unsafe int QueryInterface(in Guid iid, void** ppvObject)
    {
        // Throws if already disposed and keeps this alive until the native call returns.
        using var handle = AcquireSelfHandle();
        OnBeforeQueryInterface();
        try
        {
            fixed (Guid* pIid = &iid)
            {
                return (int)handle.pObject->QueryInterface(pIid, ppvObject);
            }
        }
        finally
        {
            OnAfterQueryInterface();
        }
    }

    unsafe int IComObject.QueryInterface(in Guid iid, void** ppvObject)
    {
        return QueryInterface(in iid, ppvObject);
    }
}

internal partial class ComObjectRef
{
    private protected override IObjectRefProxy? TryCreateProxy(
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        // Proxies are bound to the innermost reference, so a proxy of a proxy still points at the
        // underlying object.
        var innermostRef = this.GetInnermostRef();

        var comProxy = TryCreateProxyForComObject(
            innermostRef,
            interfaceType,
            proxyOptions);
        if (comProxy is not null)
        {
            return comProxy;
        }

        return base.TryCreateProxy(interfaceType, proxyOptions);
    }

    private unsafe IObjectRefProxy? TryCreateProxyForComObject(
        IObjectRef innerRef,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        // Holds a reference for the duration so the native pointer stays valid while the factories
        // run.
        using var unsafeRef = this.CreateUnsafeRef();
        using var handle = AcquireSelfHandle();
        OnBeforeQueryInterface();
        try
        {
            var comProxy = TryCreateProxy(
                innerRef,
                handle.pObject,
                interfaceType,
                proxyOptions);
            if (comProxy is not null)
            {
                return comProxy;
            }
        }
        finally
        {
            OnAfterQueryInterface();
        }

        return null;
    }

    IObjectRefProxy? IComObjectRef.TryCreateProxyForComObject(
        IObjectRef newInnerRef,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        return TryCreateProxyForComObject(
            newInnerRef,
            interfaceType,
            proxyOptions);
    }
}

internal partial class ComObjectRef
{
    /// <summary>
    /// This method is called in <see cref="Dispose(bool)"/> before
    /// the native interface has been released.
    /// </summary>
    /// <param name="pObject">The native object.</param>
    /// <param name="disposing">
    /// <see langword="true"/> if managed resources should be disposed,
    /// otherwise <see langword="false"/>.</param>
    protected virtual unsafe void OnBeforeFinalRelease(IUnknown* pObject, bool disposing)
    {
    }

    /// <summary>
    /// This method is called in <see cref="Dispose(bool)"/> after
    /// the native interface has been released.
    /// /// </summary>
    /// <param name="disposing">
    /// <see langword="true"/> if managed resources should be disposed,
    /// otherwise <see langword="false"/>.</param>
    /// <param name="finalRefCount">The final reference count after
    /// releasing, or <see langword="null"/> if the reference count is
    /// unspecified.</param>
    protected virtual void OnAfterFinalRelease(bool disposing, uint? finalRefCount)
    {
    }

    /// <summary>
    /// This method is called before adding a reference to the native object.
    /// </summary>
    protected virtual void OnBeforeAddRef()
    {
    }

    /// <summary>
    /// This method is called after adding a reference to the native object.
    /// </summary>
    protected virtual void OnAfterAddRef()
    {
    }

    /// <summary>
    /// This method is called before releasing a reference to the native object.
    /// </summary>
    protected virtual void OnBeforeRelease()
    {
    }

    /// <summary>
    /// This method is called after releasing a reference to the native object.
    /// </summary>
    protected virtual void OnAfterRelease()
    {
    }

    /// <summary>
    /// This method is called before <see cref="QueryInterface(in Guid, void**)" />
    /// is called on the native object.
    /// </summary>
    protected virtual void OnBeforeQueryInterface()
    {
    }

    /// <summary>
    /// This method is called after <see cref="QueryInterface(in Guid, void**)" />
    /// is called on the native object.
    /// </summary>
    protected virtual void OnAfterQueryInterface()
    {
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}

internal partial class ComObjectRef
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly ComObjectRef self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(ComObjectRef self)
        {
            // Disposal is checked once at acquisition; pObject is read later without any further
            // check.
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe IUnknown* pObject
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IUnknown*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Without this, the GC could finalize self while its raw pointer is still in use,
            // since the pointer alone does not root it.
            GC.KeepAlive(self);
        }
    }
}

internal partial class ComObjectRef
{
    internal static unsafe ComObjectRef Create(IUnknown* pObject)
    {
        return new ComObjectRef(pObject);
    }

    internal static unsafe ComObjectRef? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IUnknown> pComObject = default;
        // Querying for IUnknown yields the identity pointer, so the wrapper keys on the object
        // rather than on the interface passed in. The ComPtr releases its own reference and the
        // constructor adds one.
        return pUnknown->QueryInterface(__uuidof<IUnknown>(), (void**)pComObject.GetAddressOf()).SUCCEEDED
            ? Create(pComObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IUnknown* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new ComObjectRefProxy(
            innerRef,
            pObject,
            proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IUnknown> pComObject = default;
        return pUnknown->QueryInterface(__uuidof<IUnknown>(), (void**)pComObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pComObject.Get(), proxyOptions)
            : null;
    }
}
