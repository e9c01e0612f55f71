/*
 * Wraps an IFileTypeXmpMetadataTransaction in a proxy whose members each check the proxy's
 * disposal state before forwarding to the wrapped transaction. The factory casts a general
 * IObjectRef to that interface to build the proxy. Reads, the XmpPacket setter, ReplaceFrom,
 * Clear, Cancel and Commit all pass straight through, so any ordering rules for a transaction are
 * enforced by the inner object, not here. The Changed event rewraps subscribers so that they see
 * the proxy as sender.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeXmpMetadataTransactionProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef is not a transaction of this kind.
        return new IFileTypeXmpMetadataTransactionProxy ((IFileTypeXmpMetadataTransaction)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class IFileTypeXmpMetadataTransactionProxy
    : ObjectRefProxyWithEvents <IFileTypeXmpMetadataTransaction>
    , IFileTypeXmpMetadataTransaction
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeXmpMetadataTransactionProxy (IFileTypeXmpMetadataTransaction objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // The wrapped transaction is checked at construction, so a disposed one is rejected before
        // the proxy can forward to it.
        objectRef.VerifyNotDisposed ();
    }

    public XmpPacket XmpPacket
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return this.InnerRef.XmpPacket;
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed ();
            // The assignment reaches the inner transaction unchanged, and any validation of value
            // happens there.
            this.InnerRef.XmpPacket = value;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom (IReadOnlyFileTypeXmpMetadata source)
    {
        VerifyNotDisposed ();
        // This overload takes XMP metadata specifically, while the one below accepts any metadata
        // section; C# overload resolution picks this one when the argument's static type is
        // IReadOnlyFileTypeXmpMetadata.
        this.InnerRef.ReplaceFrom (source);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Clear ()
    {
        VerifyNotDisposed ();
        InnerRef.Clear ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void ReplaceFrom (IReadOnlyFileTypeMetadataSection source)
    {
        VerifyNotDisposed ();
        InnerRef.ReplaceFrom (source);
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Cancel ()
    {
        VerifyNotDisposed ();
        // Cancel and Commit both forward without any local state, so this proxy does not track
        // whether the transaction has finished.
        InnerRef.Cancel ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public void Commit ()
    {
        VerifyNotDisposed ();
        InnerRef.Commit ();
    }

    /// <summary>
    /// The explicit read-only interface getter casts the inner object so that its own
    /// implementation of that interface is used rather than the writable property.
    /// </summary>
    XmpPacket IReadOnlyFileTypeXmpMetadata.XmpPacket
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return ((IReadOnlyFileTypeXmpMetadata)this.InnerRef).XmpPacket;
        }
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeXmpMetadata Clone ()
    {
        VerifyNotDisposed ();
        // The returned clone is the inner object's result and is not wrapped by this proxy.
        return InnerRef.Clone ();
    }

    public FileTypeMetadataSectionKind Kind
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.Kind;
        }
    }

    /// <summary>
    /// This delegate is shared statically and used by the base class to detach a stored wrapper
    /// from the inner object; the cast holds because only EventHandler wrappers are added.
    /// </summary>
    private static readonly Action <IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    public event EventHandler? Changed
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed ();

            if (value is not null)
            {
                // Subscribers receive this proxy as sender in place of the inner transaction.
                EventHandler proxyValue = (object sender, EventArgs e) => value.Invoke (this, e);
                AddEventHandler (value, proxyValue, removeChangedHandler);

                // The wrapper is recorded before the inner event is subscribed, so a later removal
                // can find it.
                InnerRef.Changed += proxyValue;
            }
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed ();
            // Removal goes through the base class, which looks up the wrapper stored for value and
            // calls removeChangedHandler.
            RemoveEventHandler (value, removeChangedHandler);
        }
    }

    /// <summary>
    /// Any direct call is a compile error because of the Obsolete error flag.
    /// </summary>
    [Obsolete ("", true)]
    void IInternalImpl.InternalImplementationOnly ()
    {
        VerifyNotDisposed ();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    object ICloneable.Clone ()
    {
        VerifyNotDisposed ();
        return ((ICloneable)this.InnerRef).Clone ();
    }
}
#pragma warning restore IDE0060 // Remove unused parameter
#pragma warning restore RS0026 // Published API should not have optional parameters
