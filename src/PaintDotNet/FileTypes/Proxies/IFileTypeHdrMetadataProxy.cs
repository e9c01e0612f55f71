/*
 * Wraps a read-only HDR metadata section behind a proxy that checks for disposal before forwarding
 * each member to InnerRef. It exposes the luminance and white-level values, the HDR flag,
 * snapshots, clones and the section kind exactly as the inner object reports them.
 * CreateTransaction hands back the inner object's transaction unchanged. Changed subscriptions are
 * wrapped so handlers see the proxy as the sender, and the base class records them for later
 * removal.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeHdrMetadataProxy
        : ObjectRefProxyWithEvents<IFileTypeHdrMetadata>,
          IFileTypeHdrMetadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeHdrMetadataProxy(IFileTypeHdrMetadata objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// A single static callback is shared by all instances and lets the base detach a stored
        /// wrapper from the inner section's Changed event.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
            (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeHdrMetadataTransaction CreateTransaction()
        {
            VerifyNotDisposed();
            // The transaction comes from the inner object and is returned as is; this method does
            // not wrap it in a transaction proxy.
            return this.InnerRef.CreateTransaction();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        IFileTypeMetadataSectionTransaction IFileTypeMetadataSection.CreateTransaction()
        {
            VerifyNotDisposed();
            // The explicit base-interface form casts InnerRef so that the inner object's own
            // IFileTypeMetadataSection.CreateTransaction runs.
            return ((IFileTypeMetadataSection)this.InnerRef).CreateTransaction();
        }

        public float? ContentMaxLuminanceNits
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Null is passed through unchanged when the inner object has no maximum luminance
                // value.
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
            return InnerRef.Clone();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public FileTypeHdrMetadataSnapshot GetSnapshot()
        {
            VerifyNotDisposed();
            return InnerRef.GetSnapshot();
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

                // The sender seen by subscribers is replaced with this proxy, and the event args
                // come from the inner event.
                var proxiedHandler = new EventHandler((s, e) => value(this, e));

                // The wrapper is recorded before subscribing, so it can later be found and removed
                // using only the caller's handler.
                AddEventHandler(value, proxiedHandler, removeChangedHandler);
                InnerRef.Changed += proxiedHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        /// <summary>
        /// A direct call to this member is a compile error; it only satisfies the interface and
        /// forwards through the inner object's implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        object ICloneable.Clone()
        {
            VerifyNotDisposed();
            return ((ICloneable)this.InnerRef).Clone();
        }
    }
}
