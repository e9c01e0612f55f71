/*
 * Proxies an IEffectLayerInfo so that reads of the layer's properties, color profiles and bitmaps
 * all check the proxy's disposed state before forwarding to the wrapped object. GetBitmap is
 * exposed publicly and again through an explicit IEffectLayerInfo member that calls the public
 * one. Results are returned as the wrapped object gives them, with no caching or extra wrapping.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects.Proxies
{
    internal sealed class IEffectLayerInfoProxy
        : ObjectRefProxy<IEffectLayerInfo>,
          IEffectLayerInfo
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectLayerInfoProxy(IEffectLayerInfo objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public LayerBlendMode BlendMode { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.BlendMode; } }

        public IColorProfile ColorProfile { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.ColorProfile; } }

        public IColorProfile ColorProfileLinear { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.ColorProfileLinear; } }

        public string Name { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Name; } }

        public float Opacity { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Opacity; } }

        public bool Visible { [MethodImpl(MethodImplOptions.AggressiveInlining)] get { VerifyNotDisposed(); return this.InnerRef.Visible; } }

        /// <summary>
        /// The pixel format is passed by in reference to the wrapped object. The returned bitmap is
        /// not wrapped in an input-bitmap proxy here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IEffectInputBitmap GetBitmap(in PixelFormat pixelFormat)
        {
            VerifyNotDisposed();
            return this.InnerRef.GetBitmap(in pixelFormat);
        }

        /// <summary>
        /// Unlike GetBitmap, it takes no pixel format, and the bitmap source comes straight from
        /// the wrapped object.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IBitmapSource GetBitmapInternalNoAddRef()
        {
            VerifyNotDisposed();
            return this.InnerRef.GetBitmapInternalNoAddRef();
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }

        /// <summary>
        /// The explicit interface version forwards to the public GetBitmap, so both paths share one
        /// disposed check.
        /// </summary>
        IEffectInputBitmap IEffectLayerInfo.GetBitmap(in PixelFormat pixelFormat)
        {
            return GetBitmap(in pixelFormat);
        }
    }
}
