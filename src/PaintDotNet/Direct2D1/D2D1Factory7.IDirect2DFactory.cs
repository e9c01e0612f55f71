/*
 * Explicit IDirect2DFactory members that each forward their arguments unchanged to the same-named
 * member of D2D1Factory7. Callers holding the interface therefore run exactly the same code as
 * callers holding the class. The in parameters are passed along by reference, so large property
 * structs are not copied at this layer.
 */
using System;
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Dxgi;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct2D1
{
    internal unsafe partial class D2D1Factory7
    {
        IDeviceContext IDirect2DFactory.CreateBitmapDeviceContext(IBitmap target, in DeviceContextProperties deviceContextProperties)
        {
            return CreateBitmapDeviceContext(target, in deviceContextProperties);
        }

        IDCDeviceContext IDirect2DFactory.CreateDCDeviceContext(in DeviceContextProperties deviceContextProperties)
        {
            return CreateDCDeviceContext(in deviceContextProperties);
        }

        /// <summary>
        /// A null description and null text rendering parameters both reach CreateDrawingStateBlock
        /// as they are; there the missing description becomes a null native pointer.
        /// </summary>
        IDrawingStateBlock IDirect2DFactory.CreateDrawingStateBlock(in DrawingStateDescription? drawingStateDescription, ITextRenderingParameters? textRenderingParameters)
        {
            return CreateDrawingStateBlock(in drawingStateDescription, textRenderingParameters);
        }

        IHwndDeviceContext IDirect2DFactory.CreateHwndDeviceContext(in DeviceContextProperties deviceContextProperties, in HwndDeviceContextProperties hwndDeviceContextProperties)
        {
            return CreateHwndDeviceContext(in deviceContextProperties, in hwndDeviceContextProperties);
        }

        IRoundedRectangleGeometry IDirect2DFactory.CreateRoundedRectangleGeometry(in RoundedRect roundedRectangle)
        {
            return CreateRoundedRectangleGeometry(in roundedRectangle);
        }

        /// <summary>
        /// The dashes span may be empty; it is forwarded unchanged, and its length becomes the dash
        /// count given to Direct2D.
        /// </summary>
        IStrokeStyle IDirect2DFactory.CreateStrokeStyle(in StrokeStyleProperties strokeStyleProperties, ReadOnlySpan<float> dashes)
        {
            return CreateStrokeStyle(in strokeStyleProperties, dashes);
        }

        ITransformedGeometry IDirect2DFactory.CreateTransformedGeometry(IGeometry source, in Matrix3x2Float transform)
        {
            return CreateTransformedGeometry(source, in transform);
        }

        /// <summary>
        /// The effect ID is passed by reference so that the callee can pin it and hand Direct2D a
        /// pointer to it as a Guid.
        /// </summary>
        void IDirect2DFactory.UnregisterEffect(in DeviceEffectID effectID)
        {
            UnregisterEffect(in effectID);
        }

        IDeviceEffectProperties IDirect2DFactory.GetEffectProperties(in DeviceEffectID effectID)
        {
            return GetEffectProperties(in effectID);
        }
    }
}
