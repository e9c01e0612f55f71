using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D
{
   public static class Direct2DObjectRefExtensions
   {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDevice1 CreateRef(this IDevice1 objectRef) {
         return (IDevice1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDevice1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDevice2 CreateRef(this IDevice2 objectRef) {
         return (IDevice2)ObjectRefExtensions.CreateRef(objectRef, typeof(IDevice2));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceContext2 CreateRef(this IDeviceContext2 objectRef) {
         return (IDeviceContext2)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceContext2));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDevice CreateRef(this IDevice objectRef) {
         return (IDevice)ObjectRefExtensions.CreateRef(objectRef, typeof(IDevice));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceResourceFactory3 CreateRef(this IDeviceResourceFactory3 objectRef) {
         return (IDeviceResourceFactory3)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceResourceFactory3));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingContext3 CreateRef(this IDrawingContext3 objectRef) {
         return (IDrawingContext3)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingContext3));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceContext1 CreateRef(this IDeviceContext1 objectRef) {
         return (IDeviceContext1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceContext1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceContext CreateRef(this IDeviceContext objectRef) {
         return (IDeviceContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceContext));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceResourceFactory1 CreateRef(this IDeviceResourceFactory1 objectRef) {
         return (IDeviceResourceFactory1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceResourceFactory1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceResourceFactory2 CreateRef(this IDeviceResourceFactory2 objectRef) {
         return (IDeviceResourceFactory2)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceResourceFactory2));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDirect2DFactory1 CreateRef(this IDirect2DFactory1 objectRef) {
         return (IDirect2DFactory1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DFactory1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingContext1 CreateRef(this IDrawingContext1 objectRef) {
         return (IDrawingContext1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingContext1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingContext2 CreateRef(this IDrawingContext2 objectRef) {
         return (IDrawingContext2)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingContext2));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingContext CreateRef(this IDrawingContext objectRef) {
         return (IDrawingContext)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingContext));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingStateBlock1 CreateRef(this IDrawingStateBlock1 objectRef) {
         return (IDrawingStateBlock1)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingStateBlock1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometryFactory1 CreateRef(this IGeometryFactory1 objectRef) {
         return (IGeometryFactory1)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryFactory1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometryFactory CreateRef(this IGeometryFactory objectRef) {
         return (IGeometryFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryFactory));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometryRealization CreateRef(this IGeometryRealization objectRef) {
         return (IGeometryRealization)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryRealization));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGradientBrush CreateRef(this IGradientBrush objectRef) {
         return (IGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IGradientBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IPathGeometry1 CreateRef(this IPathGeometry1 objectRef) {
         return (IPathGeometry1)ObjectRefExtensions.CreateRef(objectRef, typeof(IPathGeometry1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IStrokeStyle1 CreateRef(this IStrokeStyle1 objectRef) {
         return (IStrokeStyle1)ObjectRefExtensions.CreateRef(objectRef, typeof(IStrokeStyle1));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceResourceFactory CreateRef(this IDeviceResourceFactory objectRef) {
         return (IDeviceResourceFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceResourceFactory));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceResource CreateRef(this IDeviceResource objectRef) {
         return (IDeviceResource)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceResource));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IBitmapBrush CreateRef(this IBitmapBrush objectRef) {
         return (IBitmapBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IBitmapBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IBrush CreateRef(this IBrush objectRef) {
         return (IBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDCRenderTarget CreateRef(this IDCRenderTarget objectRef) {
         return (IDCRenderTarget)ObjectRefExtensions.CreateRef(objectRef, typeof(IDCRenderTarget));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceBitmap CreateRef(this IDeviceBitmap objectRef) {
         return (IDeviceBitmap)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceBitmap));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDeviceBitmapRenderTarget CreateRef(this IDeviceBitmapRenderTarget objectRef) {
         return (IDeviceBitmapRenderTarget)ObjectRefExtensions.CreateRef(objectRef, typeof(IDeviceBitmapRenderTarget));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDirect2DFactory CreateRef(this IDirect2DFactory objectRef) {
         return (IDirect2DFactory)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DFactory));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDirect2DObject CreateRef(this IDirect2DObject objectRef) {
         return (IDirect2DObject)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DObject));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDirect2DResource CreateRef(this IDirect2DResource objectRef) {
         return (IDirect2DResource)ObjectRefExtensions.CreateRef(objectRef, typeof(IDirect2DResource));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IDrawingStateBlock CreateRef(this IDrawingStateBlock objectRef) {
         return (IDrawingStateBlock)ObjectRefExtensions.CreateRef(objectRef, typeof(IDrawingStateBlock));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IEllipseGeometry CreateRef(this IEllipseGeometry objectRef) {
         return (IEllipseGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IEllipseGeometry));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometryGroup CreateRef(this IGeometryGroup objectRef) {
         return (IGeometryGroup)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometryGroup));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometry CreateRef(this IGeometry objectRef) {
         return (IGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometry));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGeometrySink CreateRef(this IGeometrySink objectRef) {
         return (IGeometrySink)ObjectRefExtensions.CreateRef(objectRef, typeof(IGeometrySink));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IGradientStopCollection CreateRef(this IGradientStopCollection objectRef) {
         return (IGradientStopCollection)ObjectRefExtensions.CreateRef(objectRef, typeof(IGradientStopCollection));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IHwndRenderTarget CreateRef(this IHwndRenderTarget objectRef) {
         return (IHwndRenderTarget)ObjectRefExtensions.CreateRef(objectRef, typeof(IHwndRenderTarget));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ILayer CreateRef(this ILayer objectRef) {
         return (ILayer)ObjectRefExtensions.CreateRef(objectRef, typeof(ILayer));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ILinearGradientBrush CreateRef(this ILinearGradientBrush objectRef) {
         return (ILinearGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(ILinearGradientBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IMesh CreateRef(this IMesh objectRef) {
         return (IMesh)ObjectRefExtensions.CreateRef(objectRef, typeof(IMesh));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IPathGeometry CreateRef(this IPathGeometry objectRef) {
         return (IPathGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IPathGeometry));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IRadialGradientBrush CreateRef(this IRadialGradientBrush objectRef) {
         return (IRadialGradientBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(IRadialGradientBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IRectangleGeometry CreateRef(this IRectangleGeometry objectRef) {
         return (IRectangleGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IRectangleGeometry));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IRenderTarget CreateRef(this IRenderTarget objectRef) {
         return (IRenderTarget)ObjectRefExtensions.CreateRef(objectRef, typeof(IRenderTarget));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IRoundedRectangleGeometry CreateRef(this IRoundedRectangleGeometry objectRef) {
         return (IRoundedRectangleGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(IRoundedRectangleGeometry));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ISimplifiedGeometrySink CreateRef(this ISimplifiedGeometrySink objectRef) {
         return (ISimplifiedGeometrySink)ObjectRefExtensions.CreateRef(objectRef, typeof(ISimplifiedGeometrySink));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ISolidColorBrush CreateRef(this ISolidColorBrush objectRef) {
         return (ISolidColorBrush)ObjectRefExtensions.CreateRef(objectRef, typeof(ISolidColorBrush));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static IStrokeStyle CreateRef(this IStrokeStyle objectRef) {
         return (IStrokeStyle)ObjectRefExtensions.CreateRef(objectRef, typeof(IStrokeStyle));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ITessellationSink CreateRef(this ITessellationSink objectRef) {
         return (ITessellationSink)ObjectRefExtensions.CreateRef(objectRef, typeof(ITessellationSink));
      }

      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      [GeneratedCode("ObjectRefCodeGen", "4.19.0.0")]
      public static ITransformedGeometry CreateRef(this ITransformedGeometry objectRef) {
         return (ITransformedGeometry)ObjectRefExtensions.CreateRef(objectRef, typeof(ITransformedGeometry));
      }
   }
}
