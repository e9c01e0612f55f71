/*
 * Exposes a managed IOffsetTransform to Direct2D as a native ID2D1OffsetTransform, forwarding
 * offset reads and writes to the wrapped object. Registration happens once, when the module loads.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1OffsetTransform, IOffsetTransform>]
    internal unsafe partial struct CD2D1OffsetTransformCcw
        : ID2D1OffsetTransform.Interface,
        IComCallableWrapper<IOffsetTransform>
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public uint GetInputCount() => CD2D1TransformNodeCcw.GetInputCountImpl<CD2D1OffsetTransformCcw>(ref this);

        public void SetOffset(POINT offset)
        {
            try
            {
                // Unsafe.BitCast reinterprets the point's bits without converting, so both types
                // must be the same size.
                GetObject().Offset = Unsafe.BitCast<POINT, Point2Int32>(offset);
            }
            catch (Exception ex)
            {
                // The exception is stored rather than thrown, so it never crosses the native call
                // boundary.
                ExceptionTunnel.SetException(ex);
            }
        }

        public POINT GetOffset()
        {
            try
            {
                return Unsafe.BitCast<Point2Int32, POINT>(GetObject().Offset);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // On failure, the caller receives a zero offset.
                return default;
            }
        }

        /// <summary>
        /// This runs automatically when the module loads, so the factory exists before any wrapper
        /// is requested.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Guid iid = __uuidof<ID2D1OffsetTransform>();
            Guid baseIid = __uuidof<ID2D1TransformNode>();

            // ID2D1TransformNode is listed as the base interface.
            Span<Guid> baseIids = [baseIid];

            ComObject.RegisterCcwFactory<CD2D1OffsetTransformCcw, IOffsetTransform>(iid, baseIids);
        }
    }
}
