/*
 * Wraps file type metadata behind a proxy, with a factory that builds it from a generic object
 * reference. Every member checks for disposal and forwards to the inner metadata; the Changed
 * event is rewired so handlers receive the proxy as sender and can be detached later through a
 * record kept by the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeMetadataProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException when the reference does not implement
            // IReadOnlyFileTypeMetadata.
            return new IReadOnlyFileTypeMetadataProxy((IReadOnlyFileTypeMetadata)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeMetadataProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeMetadata>,
        IReadOnlyFileTypeMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeMetadataProxy(
            IReadOnlyFileTypeMetadata objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Refuses to wrap metadata that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        // IReadOnlyFileTypeMetadata
        public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SectionKinds;
            }
        }

        // IReadOnlyFileTypeMetadata
        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                if (value is null)
                {
                    // Null handlers are dropped without touching the inner event.
                    return;
                }

                EventHandler converter = (s, e) =>
                {
                    // The inner sender s is discarded so listeners always get the proxy as sender.
                    value(this, e);
                };

                // The handler-to-converter pair is stored first, because remove receives only the
                // original handler and must find the converter that was actually subscribed.
                AddEventHandler(value, converter, removeChangedHandler);
                InnerRef.Changed += converter;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Hands over the same static remover used when adding, so the stored converter can
                // be taken off the inner Changed event.
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        // IReadOnlyFileTypeMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeMetadata Clone()
        {
            VerifyNotDisposed();
            return InnerRef.Clone();
        }

        // IReadOnlyFileTypeMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSection(FileTypeMetadataSectionKind sectionKind, [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            VerifyNotDisposed();
            // Found sections are the inner object's own, not wrapped in section proxies here.
            return InnerRef.TryGetSection(sectionKind, out section);
        }

        // IInternalImpl
        [Obsolete(DeprecationText.DoNotUseDirectlyText, error: true)]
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

        /// <summary>
        /// One static delegate shared by all instances; it casts the stored Delegate to
        /// EventHandler and unsubscribes it from the given inner metadata.
        /// </summary>
        private static readonly Action<
            IReadOnlyFileTypeMetadata,
            Delegate> removeChangedHandler = (innerRefT, handler) =>
            {
                innerRefT.Changed -= (EventHandler)handler;
            };
    }
}
