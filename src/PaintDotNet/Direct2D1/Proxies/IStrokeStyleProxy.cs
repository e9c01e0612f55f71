/*
 * Wraps an IStrokeStyle in a proxy that implements the same interface and forwards every member to
 * the wrapped object, which the ObjectRefProxy base holds as InnerRef. Each member first calls the
 * proxy's own VerifyNotDisposed and only then touches InnerRef, so a call on a disposed proxy
 * never reaches the inner object. All nine style properties are get-only and nothing is cached, so
 * each read goes back to the inner object.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class IStrokeStyleProxy
        : ObjectRefProxy<IStrokeStyle>,
        IStrokeStyle
    {
        /// <summary>
        /// The base constructor runs first and receives the reference and options. Only then is
        /// VerifyNotDisposed called, on the incoming objectRef rather than on the proxy, so
        /// wrapping an inner object that fails that call fails construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IStrokeStyleProxy(IStrokeStyle objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            objectRef.VerifyNotDisposed();
        }

        public CapStyle DashCap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DashCap;
            }
        }

        /// <summary>
        /// Returns whatever list the inner stroke style returns; this getter neither wraps nor
        /// converts it.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<float> Dashes
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.Dashes;
            }
        }

        public float DashOffset
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DashOffset;
            }
        }

        public DashStyle DashStyle
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.DashStyle;
            }
        }

        public CapStyle EndCap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.EndCap;
            }
        }

        public LineJoin LineJoin
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.LineJoin;
            }
        }

        public float MiterLimit
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.MiterLimit;
            }
        }
        public CapStyle StartCap
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StartCap;
            }
        }

        public StrokeTransformType StrokeTransformType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                return InnerRef.StrokeTransformType;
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
        /// Unsafe because the caller passes a pointer that receives the native factory interface.
        /// The pointer is forwarded unchanged, and the inner call's HRESULT is returned without
        /// being inspected, so handling a failure code is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe TerraFX.Interop.Windows.HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
        {
            VerifyNotDisposed();
            return InnerRef.GetFactory(ppFactory7);
        }

        /// <summary>
        /// The member is implemented explicitly, so forwarding needs a cast of InnerRef to
        /// IInternalImpl to reach the inner object's own implementation.
        /// </summary>
        [Obsolete("", true)]
        void IInternalImpl.InternalImplementationOnly()
        {
            VerifyNotDisposed();
            ((IInternalImpl)InnerRef).InternalImplementationOnly();
        }
    }
}
