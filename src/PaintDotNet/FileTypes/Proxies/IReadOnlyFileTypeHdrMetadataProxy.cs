/*
 * Exposes a read-only HDR metadata section through a proxy and supplies the factory that builds
 * it. Each property and method checks that the proxy is not disposed and then returns the wrapped
 * object's value unchanged; a null ContentMaxLuminanceNits is passed through as null. Changed
 * subscribers are wrapped so that the proxy appears as sender, and each wrapper is registered with
 * the base class before it is attached to the inner section.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeHdrMetadataProxy :
    ObjectRefProxyWithEvents<IReadOnlyFileTypeHdrMetadata>,
    IReadOnlyFileTypeHdrMetadata
{
    /// <summary>
    /// Shared by all instances. It casts a delegate back to EventHandler and removes it from the
    /// inner section's Changed event, and it is the delegate passed to AddEventHandler and
    /// RemoveEventHandler.
    /// </summary>
    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)(object)handler;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeHdrMetadataProxy(IReadOnlyFileTypeHdrMetadata objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object at construction time; the members check the proxy itself.
        objectRef.VerifyNotDisposed();
    }

    // IReadOnlyFileTypeHdrMetadata

    public float? ContentMaxLuminanceNits
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ContentMaxLuminanceNits;
        }
    }

    public bool IsHdrDocument
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.IsHdrDocument;
        }
    }

    public float SceneReferredSdrWhiteLevelNits
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SceneReferredSdrWhiteLevelNits;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeHdrMetadata Clone()
    {
        VerifyNotDisposed();
        // Hands back the inner object's clone directly, with no proxy around it.
        return InnerRef.Clone();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public FileTypeHdrMetadataSnapshot GetSnapshot()
    {
        VerifyNotDisposed();
        // Returns whatever snapshot the inner object produces; this code copies nothing.
        return InnerRef.GetSnapshot();
    }

    // IReadOnlyFileTypeMetadataSection

    public FileTypeMetadataSectionKind Kind
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Kind;
        }
    }

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // A null handler returns early, so nothing is registered or subscribed.
            if (value is null)
            {
                return;
            }

            EventHandler proxyHandler = (s, e) =>
            {
                // The sender is replaced with this proxy, and e passes through as it is.
                value(this, e);
            };

            AddEventHandler(value, proxyHandler, removeChangedHandler);
            InnerRef.Changed += proxyHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    // IInternalImpl

    [Obsolete(ObsoleteMessages.InternalForPdnAssemblyOnly, true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    // ICloneable

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone()
    {
        VerifyNotDisposed();
        return ((ICloneable)InnerRef).Clone();
    }
}

internal sealed class IReadOnlyFileTypeHdrMetadataProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy? CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The explicit cast throws InvalidCastException if objectRef is not an
        // IReadOnlyFileTypeHdrMetadata. The new proxy's constructor then checks the object for
        // disposal.
        return new IReadOnlyFileTypeHdrMetadataProxy(
            (IReadOnlyFileTypeHdrMetadata)objectRef,
            proxyOptions
        );
    }
}
