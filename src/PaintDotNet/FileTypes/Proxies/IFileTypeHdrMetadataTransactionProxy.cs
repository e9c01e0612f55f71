/*
 * Wraps a writable HDR metadata transaction behind a proxy that checks for disposal before every
 * member and then forwards to InnerRef. The three HDR properties can be both read and written
 * here, while the explicit IReadOnlyFileTypeHdrMetadata getters forward through a cast to the
 * read-only interface. Clear, both ReplaceFrom overloads, Commit and Cancel pass straight to the
 * inner transaction, so ending the transaction is the inner object's work. Changed subscriptions
 * are wrapped and recorded so that handlers see the proxy as the sender.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes.Proxies
{
    internal sealed class IFileTypeHdrMetadataTransactionProxy
        : ObjectRefProxyWithEvents<IFileTypeHdrMetadataTransaction>,
          IFileTypeHdrMetadataTransaction
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeHdrMetadataTransactionProxy(IFileTypeHdrMetadataTransaction objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        /// <summary>
        /// A shared static callback that the base uses to detach stored wrappers from the inner
        /// object's Changed event.
        /// </summary>
        private static readonly Action<IReadOnlyFileTypeMetadataSection, Delegate> removeChangedHandler =
            (innerRefT, handler) => innerRefT.Changed -= (EventHandler)handler;

        public float? ContentMaxLuminanceNits
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.ContentMaxLuminanceNits;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                // The value is written to the inner transaction without checking it here; any
                // range rules belong to the inner object.
                this.InnerRef.ContentMaxLuminanceNits = value;
            }
        }

        public bool IsHdrDocument
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.IsHdrDocument;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                this.InnerRef.IsHdrDocument = value;
            }
        }

        public float SceneReferredSdrWhiteLevelNits
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return this.InnerRef.SceneReferredSdrWhiteLevelNits;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                this.InnerRef.SceneReferredSdrWhiteLevelNits = value;
            }
        }

        /// <summary>
        /// This overload takes HDR metadata; the one below accepts any read-only metadata section,
        /// and each goes to the inner object's matching overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeHdrMetadata source)
        {
            VerifyNotDisposed();
            this.InnerRef.ReplaceFrom(source);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Clear()
        {
            VerifyNotDisposed();
            InnerRef.Clear();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReplaceFrom(IReadOnlyFileTypeMetadataSection source)
        {
            VerifyNotDisposed();
            InnerRef.ReplaceFrom(source);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Cancel()
        {
            VerifyNotDisposed();
            InnerRef.Cancel();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Commit()
        {
            VerifyNotDisposed();
            // Commit only forwards, so the proxy keeps no committed or cancelled state of its own.
            InnerRef.Commit();
        }

        /// <summary>
        /// These explicit read-only getters run when the proxy is used through
        /// IReadOnlyFileTypeHdrMetadata. They cast InnerRef so that the inner object's own
        /// implementation of that interface is used.
        /// </summary>
        float? IReadOnlyFileTypeHdrMetadata.ContentMaxLuminanceNits
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeHdrMetadata)this.InnerRef).ContentMaxLuminanceNits;
            }
        }

        bool IReadOnlyFileTypeHdrMetadata.IsHdrDocument
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeHdrMetadata)this.InnerRef).IsHdrDocument;
            }
        }

        float IReadOnlyFileTypeHdrMetadata.SceneReferredSdrWhiteLevelNits
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return ((IReadOnlyFileTypeHdrMetadata)this.InnerRef).SceneReferredSdrWhiteLevelNits;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IFileTypeHdrMetadata Clone()
        {
            VerifyNotDisposed();
            // The clone is the inner object's result and is not wrapped in a proxy.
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
                // A null handler is dropped so that no wrapper is created or recorded for it.
                if (value is null)
                {
                    return;
                }

                // The wrapper passes this proxy as the sender and forwards the event args
                // unchanged.
                var proxiedHandler = new EventHandler((s, e) => value(this, e));

                AddEventHandler(value, proxiedHandler, removeChangedHandler);
                InnerRef.Changed += proxiedHandler;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            remove
            {
                VerifyNotDisposed();
                // Removal uses only the caller's handler; the base resolves the recorded wrapper
                // and detaches it through the shared callback.
                RemoveEventHandler(value, removeChangedHandler);
            }
        }

        /// <summary>
        /// With the error flag set, calling this directly fails to compile; it forwards through the
        /// inner object's implementation.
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
