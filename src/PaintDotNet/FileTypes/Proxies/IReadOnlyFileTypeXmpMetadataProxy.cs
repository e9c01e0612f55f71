/*
 * Proxies read-only XMP metadata: the packet, Kind and both Clone entry points forward to the
 * inner object once a disposal check passes, and a factory builds the proxy from a generic object
 * reference. Changed handlers are wrapped to report the proxy as sender and recorded with the base
 * class for removal.
 */
using PaintDotNet.Imaging;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeXmpMetadataProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException if the reference is not IReadOnlyFileTypeXmpMetadata.
            return new IReadOnlyFileTypeXmpMetadataProxy((IReadOnlyFileTypeXmpMetadata)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeXmpMetadataProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeXmpMetadata>,
        IReadOnlyFileTypeXmpMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeXmpMetadataProxy(
            IReadOnlyFileTypeXmpMetadata objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects inner metadata that is already disposed.
            objectRef.VerifyNotDisposed();
        }

        // IReadOnlyFileTypeXmpMetadata
        public XmpPacket XmpPacket
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Returns the inner object's XmpPacket itself; no copy is made in this class.
                return InnerRef.XmpPacket;
            }
        }

        // IReadOnlyFileTypeXmpMetadata
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeXmpMetadata Clone()
        {
            VerifyNotDisposed();
            // Typed clone; ICloneable.Clone below forwards to the inner object's untyped clone
            // instead.
            return InnerRef.Clone();
        }

        /// <summary>
        /// Part of the section contract, forwarded like the other members after the disposal check.
        /// </summary>
        public FileTypeMetadataSectionKind Kind
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Kind;
            }
        }

        // IReadOnlyFileTypeMetadataSection
        public event EventHandler Changed
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            add
            {
                VerifyNotDisposed();

                if (value is null)
                {
                    return;
                }

                EventHandler converter = (s, e) =>
                {
                    // The proxy, not the inner XMP object, becomes the sender seen by listeners.
                    value(this, e);
                };

                // The pair must be recorded before subscribing so the remove accessor, given only
                // value, can find the converter.
                AddEventHandler(value, converter, removeChangedHandler);
                InnerRef.Changed += converter;
            }
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                RemoveEventHandler(value, removeChangedHandler);
            }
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
        /// Typed on the section interface that declares Changed; being static, one delegate serves
        /// all instances and detaches a stored converter after casting it to EventHandler.
        /// </summary>
        private static readonly Action<
            IReadOnlyFileTypeMetadataSection,
            Delegate> removeChangedHandler = (innerRefT, handler) =>
            {
                innerRefT.Changed -= (EventHandler)handler;
            };
    }
}
