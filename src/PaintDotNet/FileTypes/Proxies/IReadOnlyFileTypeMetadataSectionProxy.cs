/*
 * Proxies a read-only metadata section: Kind and Clone forward to the inner section after a
 * disposal check, and a factory creates the proxy from a generic object reference. Changed
 * handlers are wrapped so the proxy appears as sender, and each wrapper is recorded with the base
 * class for later removal.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IReadOnlyFileTypeMetadataSectionProxyFactory : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if the reference is not an
            // IReadOnlyFileTypeMetadataSection.
            return new IReadOnlyFileTypeMetadataSectionProxy((IReadOnlyFileTypeMetadataSection)objectRef, proxyOptions);
        }
    }

    internal sealed class IReadOnlyFileTypeMetadataSectionProxy
        : ObjectRefProxyWithEvents<IReadOnlyFileTypeMetadataSection>,
        IReadOnlyFileTypeMetadataSection
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IReadOnlyFileTypeMetadataSectionProxy(
            IReadOnlyFileTypeMetadataSection objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Rejects a section that is already disposed at construction time.
            objectRef.VerifyNotDisposed();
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
                    // Reports the proxy, not the inner section, as sender.
                    value(this, e);
                };

                // Registering value with its converter lets remove, which gets only value, detach
                // the converter that the inner event holds.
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
        public object Clone()
        {
            VerifyNotDisposed();
            // Implemented publicly for ICloneable; returns the inner section's clone without
            // wrapping it.
            return InnerRef.Clone();
        }

        private static readonly Action<
            IReadOnlyFileTypeMetadataSection,
            Delegate> removeChangedHandler = (innerRefT, handler) =>
            {
                // Shared static remover that casts the stored Delegate to EventHandler before
                // unsubscribing it from the inner section.
                innerRefT.Changed -= (EventHandler)handler;
            };
    }
}
