/*
 * Wraps an IEffectEnvironment2 so that each property read first checks that the proxy itself is
 * not disposed and then forwards to the wrapped object, returning its result unchanged. The
 * constructor runs the same check on the wrapped object after the base constructor has received
 * it. The IEffectEnvironment color members typed as ColorBgra32 are implemented explicitly and
 * marked obsolete-as-error, leaving the ManagedColor properties as the public colors.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectEnvironment2Proxy
        : ObjectRefProxy<IEffectEnvironment2>,
          IEffectEnvironment2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectEnvironment2Proxy(IEffectEnvironment2 objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // This check is on the wrapped object. The getters below call the proxy's own
            // VerifyNotDisposed instead.
            objectRef.VerifyNotDisposed();
        }

        public ManagedColor PrimaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.PrimaryColor; } }

        public ManagedColor SecondaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.SecondaryColor; } }

        public float BrushSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.BrushSize; } }

        public IEffectDocumentInfo Document { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.Document; } }

        /// <summary>
        /// It is explicit and marked obsolete-as-error, so callers compiled against this class
        /// cannot use it. It forwards through a cast to IEffectEnvironment, so it reaches the
        /// wrapped object's ColorBgra32 version rather than the ManagedColor one.
        /// </summary>
        [Obsolete("", true)]
        ColorBgra32 IEffectEnvironment.PrimaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((IEffectEnvironment)this.InnerRef).PrimaryColor; } }

        [Obsolete("", true)]
        ColorBgra32 IEffectEnvironment.SecondaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return ((IEffectEnvironment)this.InnerRef).SecondaryColor; } }

        public IEffectSelectionInfo Selection { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.Selection; } }

        public int SourceLayerIndex { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return InnerRef.SourceLayerIndex; } }

        /// <summary>
        /// This uses the same check-then-forward step. The wrapped object is cast to IInternalImpl
        /// because the member is only reachable through that interface.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
