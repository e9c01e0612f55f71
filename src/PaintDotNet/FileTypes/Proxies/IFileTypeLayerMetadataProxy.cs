/*
 * Wraps layer metadata in a proxy that checks its own disposal state before each forwarded call
 * and re-raises the inner object's Changed event as its own. The factory casts an IObjectRef to
 * IFileTypeLayerMetadata and builds the proxy. Read-only and writable metadata members all reach
 * InnerRef, some through a cast so that the inner object's own implementation of that interface is
 * used. Clones, sections and custom metadata are returned as the inner object produces them,
 * without a proxy around them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeLayerMetadataProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new IFileTypeLayerMetadataProxy((IFileTypeLayerMetadata)objectRef, proxyOptions);
        }
    }

    internal sealed class IFileTypeLayerMetadataProxy
        : ObjectRefProxyWithEvents<IFileTypeLayerMetadata>
        , IFileTypeLayerMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerMetadataProxy(IFileTypeLayerMetadata objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public IFileTypeCustomMetadata Custom
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Custom;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeLayerMetadata source)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceFrom(source);
        }

        IReadOnlyFileTypeCustomMetadata IReadOnlyFileTypeLayerMetadata.Custom
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeLayerMetadata)InnerRef).Custom;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeLayerMetadata Clone()
        {
            VerifyNotDisposed();
            // Returns the inner object's clone directly, so the copy has no proxy and no disposal
            // check from this class.
            return InnerRef.Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeMetadata source)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceFrom(source);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSection(FileTypeMetadataSectionKind sectionKind, [NotNullWhen(true)] out IFileTypeMetadataSection? section)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetSection(sectionKind, out section);
        }

        public IReadOnlyList<FileTypeMetadataSectionKind> SectionKinds
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.SectionKinds;
            }
        }

        /// <summary>
        /// Static, so every subscription shares one delegate. Given the inner object and a handler,
        /// it unsubscribes that handler from Changed; the cast throws InvalidCastException if the
        /// handler is not an EventHandler.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadata, Delegate> removeChangedHandler
            = (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                // A null handler is ignored, and no wrapper is created or recorded.
                if (value == null)
                {
                    return;
                }

                // Each add makes a new wrapper that passes the proxy, not the inner object, as
                // sender. Adding the same handler twice gives two wrappers, so it is called twice
                // per event.
                EventHandler proxyHandler = (s, e) =>
                {
                    value(this, e);
                };

                // Remove later receives only the original handler and the remover, never the
                // wrapper, so this call is the one place where the wrapper is handed over together
                // with its handler.
                AddEventHandler(value, proxyHandler, removeChangedHandler);

                InnerRef.Changed += proxyHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Nothing is unsubscribed from InnerRef directly here; detaching goes through
                // RemoveEventHandler with the same static remover used when adding.
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeMetadata IReadOnlyFileTypeMetadata.Clone()
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeMetadata)InnerRef).Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetSection(FileTypeMetadataSectionKind sectionKind, [NotNullWhen(true)] out IReadOnlyFileTypeMetadataSection? section)
        {
            VerifyNotDisposed();
            return InnerRef.TryGetSection(sectionKind, out section);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            // The cast reaches the inner object's ICloneable implementation, which may differ from
            // the typed Clone above.
            return ((ICloneable)InnerRef).Clone();
        }
    }
}
