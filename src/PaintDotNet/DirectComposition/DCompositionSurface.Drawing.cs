using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static PaintDotNet.Interop.CastOperators;

namespace PaintDotNet.DirectComposition
{
    // BeginDraw and Scroll, which the ICompositionSurface members of DCompositionSurface and
    // DCompositionVirtualSurface forward to.
    internal unsafe partial class DCompositionSurface
    {
        /// <summary>
        /// Starts drawing into the rectangle (the whole surface when null): the update object is
        /// asked for as TUpdateObject's native interface (a DXGI surface or a Direct2D device
        /// context, say), and drawing must start at updateOffset inside it. The caller owns the
        /// returned object and must call EndDraw.
        /// </summary>
        public TUpdateObject BeginDraw<TUpdateObject>(in RectInt32? updateRect, out Point2Int32 updateOffset)
            where TUpdateObject : class, IObjectRef
        {
            using var dCompositionSurfaceHandle = AcquireSelfHandle();

            var maybeInterfaceId = NativeInterfaceUtil.TryGetNativeInterfaceID(typeof(TUpdateObject));
            if (!maybeInterfaceId.HasValue)
            {
                throw new InterfaceNotSupportedException(typeof(TUpdateObject));
            }

            Guid interfaceId = maybeInterfaceId.Value;
            RECT updateRectNative = updateRect.HasValue ? (RECT)__cast(updateRect.GetValueOrDefault()) : default;
            POINT updateOffsetNative = default;

            using ComPtr<IUnknown> spUpdateObject = default;
            dCompositionSurfaceHandle.pDCompositionSurface->BeginDraw(
                updateRect.HasValue ? &updateRectNative : null,
                &interfaceId,
                (void**)spUpdateObject.GetAddressOf(),
                &updateOffsetNative).ThrowOnError();

            updateOffset = new Point2Int32(updateOffsetNative.x, updateOffsetNative.y);
            return ComObjectRef.CreateRef<TUpdateObject>(spUpdateObject)
                .NotNull("ComObjectRef.CreateRef<TUpdateObject>(spUpdateObject)");
        }

        /// <summary>
        /// Moves the pixels of scrollRect by the offsets, clipped to clipRect (no clip when null).
        /// </summary>
        public void Scroll(RectInt32 scrollRect, in RectInt32? clipRect, int offsetX, int offsetY)
        {
            using var dCompositionSurfaceHandle = AcquireSelfHandle();

            RECT scrollRectNative = (RECT)__cast(scrollRect);
            RECT clipRectNative = clipRect.HasValue ? (RECT)__cast(clipRect.GetValueOrDefault()) : default;

            dCompositionSurfaceHandle.pDCompositionSurface->Scroll(
                &scrollRectNative,
                clipRect.HasValue ? &clipRectNative : null,
                offsetX,
                offsetY).ThrowOnError();
        }
    }
}
