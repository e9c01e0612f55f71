/*
 * One metadata section is wrapped so that each call runs the proxy's VerifyNotDisposed before
 * forwarding to InnerRef. Its Changed event follows the metadata proxy's pattern. The subscriber
 * is wrapped to report the proxy as sender, and removeChangedHandler is the code that detaches
 * that wrapper from the inner section.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeMetadataSectionProxy
    : ObjectRefProxyWithEvents<IFileTypeMetadataSection>, IFileTypeMetadataSection
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadataSectionProxy(
        IFileTypeMetadataSection objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeMetadataSectionTransaction CreateTransaction()
    {
        VerifyNotDisposed();
        // The transaction comes back unwrapped. Commit or Cancel on it therefore reach the inner
        // object without passing through any proxy disposal check.
        return InnerRef.CreateTransaction();
    }

    public FileTypeMetadataSectionKind Kind
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Kind;
        }
    }

    private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
        (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

    public event EventHandler? Changed
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        add
        {
            VerifyNotDisposed();

            // Null subscribers are ignored without being recorded.
            if (value is null)
            {
                return;
            }

            EventHandler eventHandler =
                (_, e) => value(this, e);

            AddEventHandler(value, eventHandler, removeChangedHandler);
            InnerRef.Changed += eventHandler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        remove
        {
            VerifyNotDisposed();
            RemoveEventHandler(value, removeChangedHandler);
        }
    }

    //---- IInternalImpl

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    //---- ICloneable implementation

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public object Clone()
    {
        VerifyNotDisposed();
        // This single public Clone serves ICloneable and returns the object exactly as the inner
        // section gives it.
        return InnerRef.Clone();
    }
}
