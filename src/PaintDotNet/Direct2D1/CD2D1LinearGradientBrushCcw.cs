/*
 * Exposes a managed ILinearGradientBrush to native Direct2D callers as an ID2D1LinearGradientBrush
 * COM object. The factory, opacity and transform members pass this struct by ref to shared helpers
 * in CD2D1ResourceCcw and CD2D1BrushCcw. The gradient members work directly on the wrapped object
 * returned by GetObject(). These COM methods return no HRESULT, so each gradient member catches
 * any exception and hands it to ExceptionTunnel instead of letting it escape into native code. A
 * module initializer registers the wrapper factory when the module loads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1LinearGradientBrush, ILinearGradientBrush>]
    internal unsafe partial struct CD2D1LinearGradientBrushCcw
        : ID2D1LinearGradientBrush.Interface,
          IComCallableWrapper<ILinearGradientBrush>,
          IComGetObject<ILinearGradientBrush>
    {
        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1LinearGradientBrushCcw>(ref this, factory);
        }

        public void SetOpacity(float opacity)
        {
            CD2D1BrushCcw.SetOpacityImpl<CD2D1LinearGradientBrushCcw>(ref this, opacity);
        }

        public void SetTransform(D2D_MATRIX_3X2_F* transform)
        {
            CD2D1BrushCcw.SetTransformImpl<CD2D1LinearGradientBrushCcw>(ref this, transform);
        }

        public float GetOpacity()
        {
            return CD2D1BrushCcw.GetOpacityImpl<CD2D1LinearGradientBrushCcw>(ref this);
        }

        public void GetTransform(D2D_MATRIX_3X2_F* transform)
        {
            CD2D1BrushCcw.GetTransformImpl<CD2D1LinearGradientBrushCcw>(ref this, transform);
        }

        public void SetStartPoint(D2D_POINT_2F startPoint)
        {
            try
            {
                // Unsafe.BitCast reinterprets the two-float point bits as they are, with no
                // conversion, which requires both point types to have the same size.
                GetObject().StartPoint = Unsafe.BitCast<D2D_POINT_2F, Point2Float>(startPoint);
            }
            catch (Exception ex)
            {
                // A void COM method has no way to report failure, so the exception is tunneled
                // rather than thrown across the native boundary.
                ExceptionTunnel.SetException(ex);
            }
        }

        public void SetEndPoint(D2D_POINT_2F endPoint)
        {
            try
            {
                GetObject().EndPoint = Unsafe.BitCast<D2D_POINT_2F, Point2Float>(endPoint);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        public D2D_POINT_2F GetStartPoint()
        {
            try
            {
                return Unsafe.BitCast<Point2Float, D2D_POINT_2F>(GetObject().StartPoint);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                // On failure the caller receives the default point (0, 0) while the exception is
                // tunneled.
                return default;
            }
        }

        public D2D_POINT_2F GetEndPoint()
        {
            try
            {
                return Unsafe.BitCast<Point2Float, D2D_POINT_2F>(GetObject().EndPoint);
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
                return default;
            }
        }

        public void GetGradientStopCollection(ID2D1GradientStopCollection** gradientStopCollection)
        {
            try
            {
                // The out pointer is cleared before the lookup, so a failure leaves the caller
                // holding null rather than a stale value.
                Validate.IsNotNull(gradientStopCollection);
                *gradientStopCollection = null;
                // A failing HRESULT from GetIUnknown becomes an exception through ThrowOnError and
                // is tunneled by the catch below.
                ComObject.GetIUnknown(GetObject().GradientStopCollection, gradientStopCollection).ThrowOnError();
            }
            catch (Exception ex)
            {
                ExceptionTunnel.SetException(ex);
            }
        }

        [ModuleInitializer]
        internal static void Register()
        {
            // The primary IID is registered together with the base interface IIDs, ID2D1Brush and
            // ID2D1Resource, that this wrapper also implements.
            Guid iid3 = (Guid)__uuidof<ID2D1LinearGradientBrush>();
            ReadOnlySpan<Guid> iidsSpan = [
                (Guid)__uuidof<ID2D1Brush>(),
                (Guid)__uuidof<ID2D1Resource>(),
                ];

            ComObject.RegisterCcwFactory<CD2D1LinearGradientBrushCcw, ILinearGradientBrush>(
                iid3,
                iidsSpan);
        }
    }
}
