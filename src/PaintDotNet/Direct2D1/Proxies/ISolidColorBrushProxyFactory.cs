/*
 * Pairs a factory with a proxy for ISolidColorBrush. CreateProxy casts the incoming IObjectRef and
 * wraps it, and the proxy then forwards every property get and set, plus the factory accessors, to
 * InnerRef after calling VerifyNotDisposed. The proxy declares no fields, so Color, Opacity and
 * Transform are held only by the inner brush.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISolidColorBrushProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // An objectRef that is not an ISolidColorBrush makes this cast throw
            // InvalidCastException before any proxy is built.
            return new ISolidColorBrushProxy((ISolidColorBrush)objectRef, proxyOptions);
        }
    }

    internal sealed class ISolidColorBrushProxy
        : ObjectRefProxy<ISolidColorBrush>,
          ISolidColorBrush
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISolidColorBrushProxy(
            ISolidColorBrush objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped brush once, after the base constructor has stored it.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        public ColorRgba128Float Color
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Color;
            }

            // Setters write straight through: after the check the value goes to the inner brush,
            // and a later get reads it back from InnerRef, not from the proxy.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Color = value;
            }
        }

        /// <summary>
        /// Opacity is forwarded unchanged in both directions; the proxy applies no clamping or
        /// range check.
        /// </summary>
        public float Opacity
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Opacity;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Opacity = value;
            }
        }

        /// <summary>
        /// The matrix is passed by value both ways; the proxy adds nothing but the check.
        /// </summary>
        public Matrix3x2Float Transform
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Transform;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            set
            {
                VerifyNotDisposed();
                InnerRef.Transform = value;
            }
        }

        public IDirect2DFactory Factory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Factory;
            }
        }

        /// <summary>
        /// The HRESULT from the inner brush is returned as-is; ppFactory7 is filled by the inner
        /// call, not by the proxy.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
