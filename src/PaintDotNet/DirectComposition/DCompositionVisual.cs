/*
 * Wraps a native DirectComposition visual and exposes its child tree, content, clip, effect,
 * offset and transform setters through ICompositionVisual. A method that takes another composition
 * object first gets that object's native pointer into a local ComPtr via ComObject.GetIUnknown. It
 * then passes the pointer to the native call and releases it in a finally block, whether or not
 * either step throws. Every instance method starts by acquiring a SelfHandle, which checks for
 * disposal and keeps the wrapper alive for the call. HRESULT failures surface as exceptions
 * through ThrowOnError, and the static factories build wrappers or proxies from raw pointers.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;
using static TerraFX.Interop.DirectX.Pointers;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionVisual>]
    internal class DCompositionVisual
        : ComObjectRef,
          ICompositionVisual
    {
        /// <summary>
        /// The two ComPtrs are nested so that if fetching the reference visual or adding the child
        /// fails, every pointer obtained so far is still released, inner one first.
        /// </summary>
        public unsafe void AddVisual(ICompositionVisual visual, bool insertAbove, ICompositionVisual referenceVisual)
        {
            using var selfHandle = AcquireSelfHandle();

            // Held in a plain local whose address GetIUnknown fills, with the release done by the
            // matching finally block.
            ComPtr<IDCompositionVisual> pObject = default;
            try
            {
                ComObject.GetIUnknown(visual, &pObject).ThrowOnError();

                ComPtr<IDCompositionVisual> pReferenceObject = default;
                try
                {
                    ComObject.GetIUnknown(referenceVisual, &pReferenceObject).ThrowOnError();

                    // insertAbove chooses whether the new child goes above or below
                    // referenceVisual among this visual's children. The bool is converted to a
                    // native BOOL for the call.
                    selfHandle.pDCompositionVisual->AddVisual((IDCompositionVisual*)pObject, (BOOL)insertAbove, (IDCompositionVisual*)pReferenceObject).ThrowOnError();
                }
                finally
                {
                    pReferenceObject.Dispose();
                }
            }
            finally
            {
                pObject.Dispose();
            }
        }

        /// <summary>
        /// Clears every child of this visual in a single native call.
        /// </summary>
        public unsafe void RemoveAllVisuals()
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->RemoveAllVisuals().ThrowOnError();
        }

        public unsafe void RemoveVisual(ICompositionVisual visual)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionVisual> pObject = default;
            try
            {
                ComObject.GetIUnknown(visual, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->RemoveVisual((IDCompositionVisual*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        /// <summary>
        /// The managed enum is cast straight to the native one, so its numeric values must match
        /// the native constants. The same holds for the other enum setters below.
        /// </summary>
        public unsafe void SetBitmapInterpolationMode(CompositionBitmapInterpolationMode interpolationMode)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->SetBitmapInterpolationMode((DCOMPOSITION_BITMAP_INTERPOLATION_MODE)interpolationMode).ThrowOnError();
        }

        public unsafe void SetBorderMode(CompositionBorderMode borderMode)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->SetBorderMode((DCOMPOSITION_BORDER_MODE)borderMode).ThrowOnError();
        }

        public unsafe void SetClip(ICompositionClip clip)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionClip> pObject = default;
            try
            {
                ComObject.GetIUnknown(clip, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetClip((IDCompositionClip*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        /// <summary>
        /// rectDC is a stack local, so its address can be passed without pinning. __cast
        /// reinterprets the RectFloat as a D2D_RECT_F.
        /// </summary>
        public unsafe void SetClip(RectFloat rect)
        {
            using var selfHandle = AcquireSelfHandle();

            var rectDC = (D2D_RECT_F)__cast(in rect);

            selfHandle.pDCompositionVisual->SetClip(&rectDC).ThrowOnError();
        }

        public unsafe void SetCompositeMode(CompositionCompositeMode compositeMode)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->SetCompositeMode((DCOMPOSITION_COMPOSITE_MODE)compositeMode).ThrowOnError();
        }

        /// <summary>
        /// Content is accepted as any IObjectRef and handed to the native SetContent as a plain
        /// IUnknown pointer, not as a more specific interface.
        /// </summary>
        public unsafe void SetContent(IObjectRef? content)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IUnknown> pObject = default;
            try
            {
                ComObject.GetIUnknown(content, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetContent((IUnknown*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        /// <summary>
        /// Follows the same pattern as SetClip: the effect's native pointer is fetched, passed to
        /// the native call, then released in finally.
        /// </summary>
        public unsafe void SetEffect(ICompositionEffect? effect)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionEffect> pObject = default;
            try
            {
                ComObject.GetIUnknown(effect, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetEffect((IDCompositionEffect*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        /// <summary>
        /// This overload binds the X offset to an animation, while the float overload below sets a
        /// fixed value.
        /// </summary>
        public unsafe void SetOffsetX(ICompositionAnimation animation)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionAnimation> pObject = default;
            try
            {
                ComObject.GetIUnknown(animation, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetOffsetX((IDCompositionAnimation*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        public unsafe void SetOffsetX(float offsetX)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->SetOffsetX(offsetX).ThrowOnError();
        }

        public unsafe void SetOffsetY(ICompositionAnimation animation)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionAnimation> pObject = default;
            try
            {
                ComObject.GetIUnknown(animation, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetOffsetY((IDCompositionAnimation*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        public unsafe void SetOffsetY(float offsetY)
        {
            using var selfHandle = AcquireSelfHandle();
            selfHandle.pDCompositionVisual->SetOffsetY(offsetY).ThrowOnError();
        }

        public unsafe void SetTransform(ICompositionTransform transform)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionTransform> pObject = default;
            try
            {
                ComObject.GetIUnknown(transform, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetTransform((IDCompositionTransform*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        public unsafe void SetTransform(in Matrix3x2Float matrix)
        {
            using var selfHandle = AcquireSelfHandle();

            // An in parameter may refer to a movable location, such as a field of a heap object.
            // It is therefore pinned before its address is reinterpreted as a D2D_MATRIX_3X2_F.
            fixed (Matrix3x2Float* matrixPtr = &matrix)
            {
                selfHandle.pDCompositionVisual->SetTransform((D2D_MATRIX_3X2_F*)matrixPtr).ThrowOnError();
            }
        }

        /// <summary>
        /// Routes the interface method to the public SetTransform overload above.
        /// </summary>
        void ICompositionVisual.SetTransform(in Matrix3x2Float matrix) => SetTransform(in matrix);

        public unsafe void SetTransformParent(ICompositionVisual visual)
        {
            using var selfHandle = AcquireSelfHandle();

            ComPtr<IDCompositionVisual> pObject = default;
            try
            {
                ComObject.GetIUnknown(visual, &pObject).ThrowOnError();

                selfHandle.pDCompositionVisual->SetTransformParent((IDCompositionVisual*)pObject).ThrowOnError();
            }
            finally
            {
                pObject.Dispose();
            }
        }

        #region ComObject compatibility

        /// <summary>
        /// Every public method calls this first, so VerifyNotDisposed runs before any native call
        /// is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionVisual self;

            /// <summary>
            /// Returns the object's pointer cast to IDCompositionVisual without AddRef. It is only
            /// valid while the handle, and with it the wrapper, is held.
            /// </summary>
            public unsafe IDCompositionVisual* pDCompositionVisual
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionVisual*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionVisual self)
            {
                self.VerifyNotDisposed();
                this.self = self;
            }

            /// <summary>
            /// GC.KeepAlive marks the end of the span in which the wrapper must stay reachable, so
            /// disposing the handle at method end covers every native call.
            /// </summary>
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose() => GC.KeepAlive(self);
        }

        #endregion

        #region ComObjectRef Implementation

        /// <summary>
        /// The native pointer is passed to the base as IUnknown, and SelfHandle recovers the typed
        /// pointer later by casting.
        /// </summary>
        public unsafe DCompositionVisual(IDCompositionVisual* pObject)
            : base((IUnknown*)__cast(pObject))
        {
        }

        internal static unsafe DCompositionVisual Create(IDCompositionVisual* pObject)
        {
            return new DCompositionVisual(pObject);
        }

        /// <summary>
        /// Returns null when QueryInterface fails. On success the wrapper is built from the queried
        /// pointer, and the using ComPtr releases QueryInterface's reference when the method
        /// returns.
        /// </summary>
        internal static unsafe DCompositionVisual? TryCreate(IUnknown* pUnknown)
        {
            using ComPtr<IDCompositionVisual> dCompositionVisual = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVisual>(), (void**)dCompositionVisual.GetAddressOf());

            return hr.SUCCEEDED
                ? Create(dCompositionVisual.Get())
                : null;
        }

        internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDCompositionVisual* pObject, ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionVisualProxy(innerRef, pObject, proxyOptions);
        }

        /// <summary>
        /// Runs the same query as TryCreate, but wraps the result in a proxy around innerRef with
        /// the given options.
        /// </summary>
        internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
        {
            using ComPtr<IDCompositionVisual> dCompositionVisual = default;

            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionVisual>(), (void**)dCompositionVisual.GetAddressOf());

            return hr.SUCCEEDED
                ? CreateProxy(innerRef, dCompositionVisual.Get(), proxyOptions)
                : null;
        }

        #endregion
    }
}
