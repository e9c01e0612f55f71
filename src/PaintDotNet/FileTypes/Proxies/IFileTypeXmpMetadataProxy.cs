/*
 * Wraps an IFileTypeXmpMetadata object so that each member first checks that the proxy is not
 * disposed and then forwards to the wrapped object, InnerRef. The factory turns a general
 * IObjectRef into this proxy by casting it to the XMP metadata interface. The Changed event is the
 * one member that does more than forward: each subscriber is wrapped so that it receives the proxy
 * as sender, and the base class keeps the pair so that a later removal can unsubscribe the wrapper
 * from the inner object.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeXmpMetadataProxyFactory
    : ObjectRefProxyFactory
{
    /// <summary>
    /// The direct cast throws InvalidCastException when objectRef does not implement
    /// IFileTypeXmpMetadata, so only matching objects become this proxy.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy (IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IFileTypeXmpMetadataProxy ((IFileTypeXmpMetadata)objectRef, proxyOptions);
    }
}

#pragma warning disable IDE0060 // Remove unused parameter
#pragma warning disable RS0026 // Published API should not have optional parameters
internal sealed class IFileTypeXmpMetadataProxy
    : ObjectRefProxyWithEvents <IFileTypeXmpMetadata>
    , IFileTypeXmpMetadata
{
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeXmpMetadataProxy (IFileTypeXmpMetadata objectRef, ObjectRefProxyOptions proxyOptions)
        : base (objectRef, proxyOptions)
    {
        // This checks the wrapped object rather than the proxy, so a disposed target is caught
        // when the proxy is built instead of at its first use.
        objectRef.VerifyNotDisposed ();
    }

    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeXmpMetadataTransaction CreateTransaction ()
    {
        VerifyNotDisposed ();
        return this.InnerRef.CreateTransaction ();
    }

    /// <summary>
    /// The inner object is cast to the base section interface so that its own explicit
    /// implementation runs, which can differ from the typed CreateTransaction above.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction ()
    {
        VerifyNotDisposed ();
        return ((IFileTypeMetadataSection)this.InnerRef).CreateTransaction ();
    }

    public XmpPacket XmpPacket
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed ();
            return InnerRef.XmpPacket;
        }
    }

    /// <summary>
    /// The clone comes straight from the inner object, and this proxy does not wrap it.
    /// </summary>
    [MethodImpl (MethodImplOptions.AggressiveInlining)]
    public IFileTypeXmpMetadata Clone ()
    {
        VerifyNotDisposed ();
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
    /// One static delegate is shared by all instances. The base class calls it with the inner
    /// object and the stored wrapper, and the cast to EventHandler holds because the add accessor
    /// only registers EventHandler wrappers.
    /// </summary>
    private static readonly Action <IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    public event EventHandler? Changed
    {
        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed ();

            // A null subscriber is ignored, so nothing is recorded or attached for it.
            if (value is not null)
            {
                // The wrapper swaps the inner sender for this proxy, so subscribers never see the
                // wrapped object.
                EventHandler proxyValue = (object sender, EventArgs e) => value.Invoke (this, e);
                // The mapping from value to wrapper is recorded before subscribing, because
                // removal finds the wrapper through this record.
                AddEventHandler (value, proxyValue, removeChangedHandler);

                InnerRef.Changed += proxyValue;
            }
        }

        [MethodImpl (MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed ();
            // InnerRef is not touched here: the base class looks up the wrapper stored for value
            // and passes it to removeChangedHandler to detach it.
            RemoveEventHandler (value, removeChangedHandler);
        }
    }

    /// <summary>
    /// Obsolete with error set makes any direct call a compile error, though the body still
    /// forwards.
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
