/*
 * Wraps a native DirectComposition surface as a managed object reference that implements
 * ICompositionSurface directly on top of ComObjectRef. It provides EndDraw, SuspendDraw and
 * ResumeDraw, each a single native call whose failing HRESULT becomes an exception. The interface
 * members BeginDraw and Scroll forward to the class's own methods of the same names. Under
 * DirectComposition, an update starts with BeginDraw, can be paused and resumed with SuspendDraw
 * and ResumeDraw, and is finished with EndDraw. Calling these out of order fails in the native
 * call and then throws here. The factory and proxy helpers match the other wrappers: a query on an
 * IUnknown, null on failure, and a plain wrapper or a proxy on success.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectComposition.Proxies;
using PaintDotNet.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using PaintDotNet.Rendering;

namespace PaintDotNet.DirectComposition
{
    [ComObjectRefImpl<IDCompositionSurface>]
    internal unsafe partial class DCompositionSurface
        : ComObjectRef,
        ICompositionSurface
    {
        /// <summary>
        /// The surface pointer is passed to the base as IUnknown, since the surface interface
        /// derives from it.
        /// </summary>
        public DCompositionSurface(
            IDCompositionSurface* pObject)
            : base(
                (IUnknown*)pObject)
        {
        }

        /// <summary>
        /// Finishes the update begun by BeginDraw.
        /// </summary>
        public void EndDraw()
        {
            // The handle checks that the wrapper is not disposed and keeps it alive while the
            // native call runs.
            using var dCompositionSurfaceHandle = AcquireSelfHandle();

            IDCompositionSurface* pDCompositionSurface = dCompositionSurfaceHandle.pDCompositionSurface;
            var hr = pDCompositionSurface->EndDraw();
            // Converts a failing HRESULT into an exception, so a call that fails, such as one with
            // no update in progress, does not go unnoticed.
            hr.ThrowOnError();
        }

        /// <summary>
        /// Continues an update that SuspendDraw paused.
        /// </summary>
        public void ResumeDraw()
        {
            using var dCompositionSurfaceHandle = AcquireSelfHandle();

            IDCompositionSurface* pDCompositionSurface = dCompositionSurfaceHandle.pDCompositionSurface;
            var hr = pDCompositionSurface->ResumeDraw();
            hr.ThrowOnError();
        }

        /// <summary>
        /// Pauses the update in progress without ending it. ResumeDraw continues it and EndDraw
        /// finishes it.
        /// </summary>
        public void SuspendDraw()
        {
            using var dCompositionSurfaceHandle = AcquireSelfHandle();

            IDCompositionSurface* pDCompositionSurface = dCompositionSurfaceHandle.pDCompositionSurface;
            var hr = pDCompositionSurface->SuspendDraw();
            hr.ThrowOnError();
        }

        /// <summary>
        /// Hides the base accessor so the handle's pointer is already typed as the surface.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected new SelfHandle AcquireSelfHandle()
        {
            return new SelfHandle(this);
        }

        internal static DCompositionSurface Create(
            IDCompositionSurface* pObject)
        {
            return new DCompositionSurface(
                pObject);
        }

        internal static DCompositionSurface? TryCreate(
            IUnknown* pUnknown)
        {
            using var dCompositionSurface = default(ComPtr<IDCompositionSurface>);
            // QueryInterface leaves its added reference in the ComPtr, which is released when the
            // method returns on both paths.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSurface>(), (void**)dCompositionSurface.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                // Get passes the raw pointer to Create without adding a reference.
                return Create(
                    dCompositionSurface.Get());
            }

            // A failed query, such as an object that is not a surface, gives null.
            return null;
        }

        internal static IObjectRefProxy CreateProxy(
            IObjectRef innerRef,
            IDCompositionSurface* pObject,
            ObjectRefProxyOptions proxyOptions)
        {
            return new DCompositionSurfaceProxy(
                innerRef,
                pObject,
                proxyOptions);
        }


        internal static IObjectRefProxy? TryCreateProxy(
            IObjectRef innerRef,
            IUnknown* pUnknown,
            ObjectRefProxyOptions proxyOptions)
        {
            using var pObject = default(ComPtr<IDCompositionSurface>);
            // Same query as TryCreate, but a match becomes a proxy around innerRef.
            var hr = pUnknown->QueryInterface(__uuidof<IDCompositionSurface>(), (void**)pObject.GetAddressOf());
            if (hr.SUCCEEDED)
            {
                return CreateProxy(
                    innerRef,
                    pObject.Get(),
                    proxyOptions);
            }

            return null;
        }

        protected readonly ref struct SelfHandle
        {
            private readonly DCompositionSurface self;

            public IDCompositionSurface* pDCompositionSurface
            {
                [MethodImpl(MethodImplOptions.AggressiveInlining)]
                get => (IDCompositionSurface*)self.DangerousGetNativeObjectNoAddRef();
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public SelfHandle(DCompositionSurface self)
            {
                // Refuses a disposed wrapper before any pointer is read.
                self.VerifyNotDisposed();
                this.self = self;
            }

            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            public void Dispose()
            {
                // Keeps the wrapper reachable until the handle is disposed, so it cannot be
                // collected during the native call.
                GC.KeepAlive(self);
            }
        }

        /// <summary>
        /// Explicit interface member that passes the optional update rectangle by reference and
        /// returns the update object and offset from the class's generic BeginDraw.
        /// </summary>
        TUpdateObject ICompositionSurface.BeginDraw<TUpdateObject>(in RectInt32? updateRect, out Point2Int32 updateOffset)
        {
            return BeginDraw<TUpdateObject>(
                in updateRect,
                out updateOffset);
        }

        /// <summary>
        /// Explicit interface member that forwards the scroll rectangle, optional clip and offsets
        /// unchanged to the class's Scroll.
        /// </summary>
        void ICompositionSurface.Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY)
        {
            Scroll(
                scrollRect,
                in clipRect,
                offsetX,
                offsetY);
        }
    }
}
