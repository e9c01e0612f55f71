using System;
using System.Runtime.Serialization;
using System.Threading;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Base of the reference-counted wrappers. The creator owns the first reference; Dispose releases
/// it once, and other holders take and release their own references through TryAddRef/ReleaseRef.
/// When the count reaches zero, Dispose(bool) runs exactly once.
/// </summary>
public abstract class RefTrackedObject
    : IObjectRef,
      IIsDisposed,
      IRefCountedObject,
      IInternalImpl,
      ISerializable,
      PaintDotNet.Interop.IGetHandle
{
    private int refCount = 1;
    private int isDisposed;
    private object? sync;

    protected RefTrackedObject()
    {
    }

    /// <summary>
    /// For serializable derived classes: a deserialized object starts with one reference, like a
    /// new one.
    /// </summary>
    protected RefTrackedObject(SerializationInfo info, StreamingContext context)
    {
    }

    /// <summary>
    /// Serializable derived classes add their values and then call this; the reference count and
    /// disposal state are not stored.
    /// </summary>
    private protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        VerifyNotDisposed();
    }

    ~RefTrackedObject()
    {
        // The finalizer tears the object down whatever references are left: nothing can use it
        // any more.
        if (Interlocked.Exchange(ref this.refCount, 0) > 0)
        {
            DisposeOnce(false);
        }
    }

    /// <summary>
    /// Lock for the state of derived classes; made on first use.
    /// </summary>
    protected object Sync
    {
        get
        {
            object? result = Volatile.Read(ref this.sync);
            if (result is null)
            {
                Interlocked.CompareExchange(ref this.sync, new object(), null);
                result = this.sync!;
            }

            return result;
        }
    }

    public bool IsDisposed => Volatile.Read(ref this.isDisposed) != 0;

    public void VerifyNotDisposed()
    {
        if (this.IsDisposed)
        {
            ExceptionUtil.ThrowObjectDisposedException(this);
        }
    }

    /// <summary>
    /// Releases one reference: the creator's, or one added by TryCreateRef. Once the count is zero
    /// further calls do nothing.
    /// </summary>
    public void Dispose()
    {
        ReleaseRef(true);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// The references held now; zero once the object is disposed.
    /// </summary>
    public int RefCount => Math.Max(0, Volatile.Read(ref this.refCount));

    public bool TryAddRef()
    {
        return TryAddRef(out _);
    }

    public bool TryAddRef(out int newRefCount)
    {
        while (true)
        {
            int oldRefCount = Volatile.Read(ref this.refCount);
            if (oldRefCount <= 0)
            {
                newRefCount = 0;
                return false;
            }

            if (Interlocked.CompareExchange(ref this.refCount, oldRefCount + 1, oldRefCount) == oldRefCount)
            {
                newRefCount = oldRefCount + 1;
                return true;
            }
        }
    }

    public int ReleaseRef(bool disposing)
    {
        while (true)
        {
            int oldRefCount = Volatile.Read(ref this.refCount);
            if (oldRefCount <= 0)
            {
                return 0;
            }

            if (Interlocked.CompareExchange(ref this.refCount, oldRefCount - 1, oldRefCount) == oldRefCount)
            {
                if (oldRefCount == 1)
                {
                    DisposeOnce(disposing);
                }

                return oldRefCount - 1;
            }
        }
    }

    private void DisposeOnce(bool disposing)
    {
        if (Interlocked.Exchange(ref this.isDisposed, 1) == 0)
        {
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            Dispose(disposing);
        }
    }

    /// <summary>
    /// Null when this object is disposed, false when it does not implement the interface.
    /// Otherwise the new reference is a proxy made by the interface's proxy factory, or, when no
    /// factory serves the interface (or the configuration asks for it), this object with one more
    /// reference.
    /// </summary>
    public bool? TryCreateRef(Type interfaceType, [NotNullWhen(true)] out IObjectRef? newObjectRef)
    {
        return TryCreateRef(interfaceType, ObjectRefProxyOptions.Default, out newObjectRef);
    }

    /// <summary>
    /// As TryCreateRef(Type, out IObjectRef), with the options handed to the proxy that is made.
    /// With <see cref="ObjectRefProxyOptions.IncludeSelfRef"/>, an interface this object implements
    /// is served by this object itself with one more reference.
    /// </summary>
    public bool? TryCreateRef(Type interfaceType, ObjectRefProxyOptions proxyOptions, [NotNullWhen(true)] out IObjectRef? newObjectRef)
    {
        bool includeSelfRef = (proxyOptions & ObjectRefProxyOptions.IncludeSelfRef) != 0;
        proxyOptions &= ~ObjectRefProxyOptions.IncludeSelfRef;

        ArgumentNullException.ThrowIfNull(interfaceType);
        newObjectRef = null;

        if (this.IsDisposed)
        {
            return null;
        }

        if (!interfaceType.IsInstanceOfType(this))
        {
            // A derived class may serve an interface it does not implement through a proxy of
            // its own (a surface seen as a bitmap, say).
            IObjectRefProxy? ownProxy = TryCreateProxy(interfaceType, proxyOptions);
            newObjectRef = ownProxy;
            return ownProxy is not null;
        }

        if (!includeSelfRef && !RefTrackedObjectConfiguration.AddRefDuringTryCreateRef)
        {
            IObjectRefProxy? proxy = TryCreateProxy(interfaceType, proxyOptions);
            if (proxy is not null)
            {
                newObjectRef = proxy;
                return true;
            }
        }

        if (!TryAddRef())
        {
            return null;
        }

        newObjectRef = this;
        return true;
    }

    /// <summary>
    /// Makes a proxy of the innermost reference for the interface, or null when that reference
    /// does not implement it or no proxy factory serves it.
    /// </summary>
    private protected virtual IObjectRefProxy? TryCreateProxy(Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        IObjectRef innermostRef = this.GetInnermostRef();

        if (!interfaceType.IsInstanceOfType(innermostRef))
        {
            return null;
        }

        ObjectRefProxyFactory? factory = ObjectRefProxyFactoryMap.Instance.TryGetProxyFactory(interfaceType);
        return factory?.CreateProxy(innermostRef, proxyOptions);
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        GetObjectData(info, context);
    }

    void IObjectRef.InternalImplementationOnly()
    {
    }

    void IInternalImpl.InternalImplementationOnly()
    {
    }
}
