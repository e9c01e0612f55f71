/*
 * Proxies an IEffectEnvironment with one pattern for every member: check that the proxy is not
 * disposed, then forward to the wrapped object and return its result as is. The constructor
 * applies the disposed check to the wrapped object once the base constructor has run.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectEnvironmentProxy : ObjectRefProxy<IEffectEnvironment>, IEffectEnvironment
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectEnvironmentProxy(IEffectEnvironment objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public float BrushSize { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.BrushSize; } }

        public IEffectDocumentInfo Document { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.Document; } }

        /// <summary>
        /// Unlike the IEffectEnvironment2 proxy, the ColorBgra32 colors are public here. They are
        /// marked obsolete-as-error, so code compiled against this class cannot read them, although
        /// calls made through the interface still reach the forwarder.
        /// </summary>
        [Obsolete("", true)]
        public ColorBgra32 PrimaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.PrimaryColor; } }

        [Obsolete("", true)]
        public ColorBgra32 SecondaryColor { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.SecondaryColor; } }

        public IEffectSelectionInfo Selection { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.Selection; } }

        public int SourceLayerIndex { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { this.VerifyNotDisposed(); return this.InnerRef.SourceLayerIndex; } }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            this.VerifyNotDisposed();
            ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
        }
    }
}
