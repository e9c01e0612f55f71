/*
 * Wraps layer metadata behind a proxy that checks for disposal before every forwarded call, plus a
 * factory that builds it from a generic object reference. Changed subscriptions are translated:
 * each caller handler is wrapped in a converter that re-raises with the proxy as sender, the pair
 * is recorded with the base class, and removal goes back through that record using a shared static
 * remover.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeLayerMetadataProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException if the reference does not implement
            // IReadOnlyFileTypeLayerMetadata.
            return new IReadOnlyFileTypeLayerMetadataProxy((IReadOnlyFileTypeLayerMetadata)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeLayerMetadataProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeLayerMetadata>,
        IReadOnlyFileTypeLayerMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeLayerMetadataProxy(
            IReadOnlyFileTypeLayerMetadata objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects an inner object that is already disposed before the proxy is handed out.
            objectRef.VerifyNotDisposed();
        }

        // IReadOnlyFileTypeLayerMetadata
        public IReadOnlyFileTypeCustomMetadata Custom
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Custom;
            }
        }

        // IReadOnlyFileTypeLayerMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerMetadata Clone()
        {
            VerifyNotDisposed();
            // Clone is reachable three ways (this typed overload, the IReadOnlyFileTypeMetadata
            // one and ICloneable); each forwards to the inner object and returns its result
            // unwrapped.
            return InnerRef.Clone();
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
                    // A null handler is ignored, so nothing is recorded or subscribed for it.
                    return;
                }

                EventHandler converter = (s, e) =>
                {
                    // Re-raising with this as sender means subscribers see the proxy, not the
                    // inner metadata object; the inner sender s is dropped.
                    value(this, e);
                };

                // Recording value with its converter before subscribing lets the remove accessor
                // find the converter later, since the caller never sees that wrapper delegate.
                AddEventHandler(value, converter, removeChangedHandler);
                InnerRef.Changed += converter;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Passes the caller's handler and the same remover given to AddEventHandler, so
                // the recorded converter can be detached from the inner event.
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        // IReadOnlyFileTypeMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeMetadata IReadOnlyFileTypeMetadata.Clone()
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeMetadata)InnerRef).Clone();
        }

        // IReadOnlyFileTypeMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSection(FileTypeMetadataSectionKind sectionKind, [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            VerifyNotDisposed();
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
        /// Static so one delegate serves every proxy instance; it casts the stored Delegate back to
        /// EventHandler and unsubscribes it from the inner object passed in.
        /// </summary>
        private static readonly Action<
            IReadOnlyFileTypeMetadata,
            Delegate> removeChangedHandler = (innerRefT, handler) =>
            {
                innerRefT.Changed -= (EventHandler)handler;
            };
    }
}
