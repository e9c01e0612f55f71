/*
 * Turns raw native interface pointers from the TerraFX interop bindings into managed wrapper
 * objects, with one static method per interface, covering UI animation, the basic COM enumerators
 * and property bag, Direct2D, Direct3D 11, DirectWrite, DXGI and Windows Imaging Component. Every
 * method does the same single step: it passes the pointer to the matching wrapper constructor and
 * stores the new object in the caller's ref variable. The methods share no state and need no call
 * order, because they are static and use nothing but their arguments. None of them checks the
 * pointer or calls AddRef or Release itself, so how a reference is held is settled by each
 * wrapper's constructor.
 */
using PaintDotNet.SystemLayer.Native.x86.Animation;
using PaintDotNet.SystemLayer.Native.x86.Direct2D1;
using PaintDotNet.SystemLayer.Native.x86.Direct3D11;
using PaintDotNet.SystemLayer.Native.x86.DirectWrite;
using PaintDotNet.SystemLayer.Native.x86.Dxgi;
using PaintDotNet.SystemLayer.Native.x86.Imaging;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    internal partial class ComObjectRef
    {
        /// <summary>
        /// Each Wrap method builds a typed wrapper for one native interface and writes it to
        /// rcwResult. The existing value of rcwResult is overwritten and is not disposed.
        /// </summary>
        internal static unsafe void WrapUIAInterpolator(IUIAnimationInterpolator* pObject, ref UIAInterpolator rcwResult)
        {
            // The pointer reaches the constructor exactly as passed. A null pointer is not caught
            // here, and what follows from one depends on the UIAInterpolator constructor.
            rcwResult = new UIAInterpolator(pObject);
        }

        /// <summary>
        /// rcwResult must be a variable of exactly type UIAManager, because a ref argument allows
        /// no conversion. A variable declared with any other class type, base or derived, will not
        /// compile as the second argument.
        /// </summary>
        internal static unsafe void WrapUIAManager(IUIAnimationManager* pObject, ref UIAManager rcwResult)
        {
            // The wrapper is fully built before the store happens. If the UIAManager constructor
            // throws, the caller's variable keeps whatever it held before the call.
            rcwResult = new UIAManager(pObject);
        }

        /// <summary>
        /// Only an IUIAnimationStoryboard pointer is accepted. C# has no implicit conversion
        /// between pointers to different struct types, so a pointer of any other interface type
        /// needs an explicit cast at the call site.
        /// </summary>
        internal static unsafe void WrapUIAStoryboard(IUIAnimationStoryboard* pObject, ref UIAStoryboard rcwResult)
        {
            // When a caller passes a field as rcwResult, that field is set in place, with no
            // return value or temporary on the caller's side.
            rcwResult = new UIAStoryboard(pObject);
        }

        /// <summary>
        /// The parameter is a pointer type, so every caller needs an unsafe context of its own to
        /// reach this method.
        /// </summary>
        internal static unsafe void WrapUIATimer(IUIAnimationTimer* pObject, ref UIATimer rcwResult)
        {
            // Each call allocates a fresh UIATimer, even for a pointer that was wrapped before.
            // Two calls with one pointer therefore give two distinct wrapper objects around the
            // same native object.
            rcwResult = new UIATimer(pObject);
        }

        internal static unsafe void WrapUIATransition(IUIAnimationTransition* pObject, ref UIATransition rcwResult)
        {
            rcwResult = new UIATransition(pObject);
        }

        /// <summary>
        /// As a static member of the partial ComObjectRef class, this method can be called without
        /// a ComObjectRef instance, and it reads or writes no field of the class.
        /// </summary>
        internal static unsafe void WrapUIATransitionFactory(IUIAnimationTransitionFactory* pObject, ref UIATransitionFactory rcwResult)
        {
            rcwResult = new UIATransitionFactory(pObject);
        }

        internal static unsafe void WrapUIATransitionLibrary(IUIAnimationTransitionLibrary* pObject, ref UIATransitionLibrary rcwResult)
        {
            // The method the caller names, not any check at run time, decides which wrapper type
            // is built. The pointer type exists only at compile time.
            rcwResult = new UIATransitionLibrary(pObject);
        }

        internal static unsafe void WrapUIAVariable(IUIAnimationVariable* pObject, ref UIAVariable rcwResult)
        {
            rcwResult = new UIAVariable(pObject);
        }

        /// <summary>
        /// Fallback wrapper for a plain IUnknown pointer, used when no more specific wrapper type
        /// fits.
        /// </summary>
        internal static unsafe void WrapComObjectRef(IUnknown* pObject, ref ComObjectRef rcwResult)
        {
            // Only an IUnknown pointer fits here. A more specific interface pointer must first be
            // cast to IUnknown pointer, which is sound for COM because every interface's vtable
            // begins with the three IUnknown methods. The result is a plain ComObjectRef even when
            // the object supports richer interfaces.
            rcwResult = new ComObjectRef(pObject);
        }

        /// <summary>
        /// Wraps an IEnumUnknown pointer as an enumerable of object refs.
        /// </summary>
        internal static unsafe void WrapObjectRefEnumerable(IEnumUnknown* pObject, ref ObjectRefEnumerable rcwResult)
        {
            // The enumerator is stored as given, and no Reset or Next call runs here. Its position
            // is whatever it was when the pointer was passed in.
            rcwResult = new ObjectRefEnumerable(pObject);
        }

        /// <summary>
        /// Wraps an IPropertyBag2 pointer in a PropertyBag2 wrapper.
        /// </summary>
        internal static unsafe void WrapPropertyBag2(TerraFX.Interop.Windows.IPropertyBag2* pObject, ref PropertyBag2 rcwResult)
        {
            // The interface type is written fully qualified, so it binds to the
            // TerraFX.Interop.Windows declaration whatever other types with the same simple name
            // the imported namespaces bring in.
            rcwResult = new PropertyBag2(pObject);
        }

        /// <summary>
        /// Wraps an IEnumString pointer as an enumerable of strings.
        /// </summary>
        internal static unsafe void WrapStringEnumerable(IEnumString* pObject, ref StringEnumerable rcwResult)
        {
            // As with the IEnumUnknown wrapper above, no element is read during wrapping; the
            // string enumerator is handed over untouched.
            rcwResult = new StringEnumerable(pObject);
        }

        /// <summary>
        /// The Direct2D wrappers below follow the same pattern. A numbered interface, such as
        /// ID2D1BitmapBrush1, gets its own wrapper type, distinct from the base interface's
        /// wrapper.
        /// </summary>
        internal static unsafe void WrapD2DBitmapBrush(ID2D1BitmapBrush* pObject, ref D2DBitmapBrush rcwResult)
        {
            // ID2D1BitmapBrush derives from ID2D1Brush. A bitmap-brush pointer can therefore also
            // go through WrapD2DBrush after an explicit cast, but the caller then gets a D2DBrush
            // object rather than a D2DBitmapBrush.
            rcwResult = new D2DBitmapBrush(pObject);
        }

        internal static unsafe void WrapD2DBitmapBrush1(ID2D1BitmapBrush1* pObject, ref D2DBitmapBrush1 rcwResult)
        {
            // ID2D1BitmapBrush1 extends ID2D1BitmapBrush. Calling this method instead of
            // WrapD2DBitmapBrush is the only thing that decides which of the two wrapper types
            // comes back.
            rcwResult = new D2DBitmapBrush1(pObject);
        }

        internal static unsafe void WrapD2DBitmapRenderTarget(ID2D1BitmapRenderTarget* pObject, ref D2DBitmapRenderTarget rcwResult)
        {
            // ID2D1BitmapRenderTarget extends ID2D1RenderTarget, and the wrapper built here
            // matches the derived interface, not the base.
            rcwResult = new D2DBitmapRenderTarget(pObject);
        }

        internal static unsafe void WrapD2DBlendTransform(ID2D1BlendTransform* pObject, ref D2DBlendTransform rcwResult)
        {
            // ID2D1BlendTransform and ID2D1BorderTransform both derive from
            // ID2D1ConcreteTransform, which has its own method, WrapD2DConcreteTransform.
            rcwResult = new D2DBlendTransform(pObject);
        }

        internal static unsafe void WrapD2DBorderTransform(ID2D1BorderTransform* pObject, ref D2DBorderTransform rcwResult)
        {
            rcwResult = new D2DBorderTransform(pObject);
        }

        internal static unsafe void WrapD2DBoundsAdjustmentTransform(ID2D1BoundsAdjustmentTransform* pObject, ref D2DBoundsAdjustmentTransform rcwResult)
        {
            // ID2D1BoundsAdjustmentTransform derives directly from ID2D1TransformNode, not from
            // ID2D1ConcreteTransform. A cast to the concrete-transform pointer type would not
            // match its vtable.
            rcwResult = new D2DBoundsAdjustmentTransform(pObject);
        }

        internal static unsafe void WrapD2DBrush(ID2D1Brush* pObject, ref D2DBrush rcwResult)
        {
            // ID2D1Brush is the common base of the bitmap, image, solid-color, linear-gradient and
            // radial-gradient brush interfaces wrapped in the methods around this one.
            rcwResult = new D2DBrush(pObject);
        }

        internal static unsafe void WrapD2DColorContext(ID2D1ColorContext* pObject, ref D2DColorContext rcwResult)
        {
            rcwResult = new D2DColorContext(pObject);
        }

        internal static unsafe void WrapD2DCommandList(ID2D1CommandList* pObject, ref D2DCommandList rcwResult)
        {
            // ID2D1CommandList derives from ID2D1Image, so a command-list pointer can also be cast
            // and wrapped as a D2DDeviceImage.
            rcwResult = new D2DCommandList(pObject);
        }

        internal static unsafe void WrapD2DConcreteTransform(ID2D1ConcreteTransform* pObject, ref D2DConcreteTransform rcwResult)
        {
            rcwResult = new D2DConcreteTransform(pObject);
        }

        internal static unsafe void WrapD2DDCRenderTarget(ID2D1DCRenderTarget* pObject, ref D2DDCRenderTarget rcwResult)
        {
            // ID2D1DCRenderTarget, like ID2D1HwndRenderTarget further down, extends
            // ID2D1RenderTarget.
            rcwResult = new D2DDCRenderTarget(pObject);
        }

        internal static unsafe void WrapD2DDevice(ID2D1Device* pObject, ref D2DDevice rcwResult)
        {
            rcwResult = new D2DDevice(pObject);
        }

        internal static unsafe void WrapD2DDevice1(ID2D1Device1* pObject, ref D2DDevice1 rcwResult)
        {
            // ID2D1Device1 extends ID2D1Device, and ID2D1Device2 extends ID2D1Device1. Each level
            // has its own method, so the wrapper type follows the pointer type the caller holds.
            rcwResult = new D2DDevice1(pObject);
        }

        internal static unsafe void WrapD2DDevice2(ID2D1Device2* pObject, ref D2DDevice2 rcwResult)
        {
            rcwResult = new D2DDevice2(pObject);
        }

        /// <summary>
        /// The ID2D1Bitmap interface maps to the D2DDeviceBitmap wrapper, so the wrapper name
        /// differs from the interface name.
        /// </summary>
        internal static unsafe void WrapD2DDeviceBitmap(ID2D1Bitmap* pObject, ref D2DDeviceBitmap rcwResult)
        {
            // ID2D1Bitmap derives from ID2D1Image, so the same pointer also fits
            // WrapD2DDeviceImage after a cast.
            rcwResult = new D2DDeviceBitmap(pObject);
        }

        /// <summary>
        /// Likewise, ID2D1Bitmap1 maps to D2DDeviceBitmap1.
        /// </summary>
        internal static unsafe void WrapD2DDeviceBitmap1(ID2D1Bitmap1* pObject, ref D2DDeviceBitmap1 rcwResult)
        {
            rcwResult = new D2DDeviceBitmap1(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext(ID2D1DeviceContext* pObject, ref D2DDeviceContext rcwResult)
        {
            // ID2D1DeviceContext extends ID2D1RenderTarget, and the numbered contexts 1 through 5
            // form a single chain, each extending the one before.
            rcwResult = new D2DDeviceContext(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext1(ID2D1DeviceContext1* pObject, ref D2DDeviceContext1 rcwResult)
        {
            rcwResult = new D2DDeviceContext1(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext2(ID2D1DeviceContext2* pObject, ref D2DDeviceContext2 rcwResult)
        {
            rcwResult = new D2DDeviceContext2(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext3(ID2D1DeviceContext3* pObject, ref D2DDeviceContext3 rcwResult)
        {
            rcwResult = new D2DDeviceContext3(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext4(ID2D1DeviceContext4* pObject, ref D2DDeviceContext4 rcwResult)
        {
            // ID2D1DeviceContext4 extends ID2D1DeviceContext3, so a pointer to it can be cast down
            // the chain to any lower-numbered context method.
            rcwResult = new D2DDeviceContext4(pObject);
        }

        internal static unsafe void WrapD2DDeviceContext5(ID2D1DeviceContext5* pObject, ref D2DDeviceContext5 rcwResult)
        {
            rcwResult = new D2DDeviceContext5(pObject);
        }

        /// <summary>
        /// ID2D1Image maps to the D2DDeviceImage wrapper.
        /// </summary>
        internal static unsafe void WrapD2DDeviceImage(ID2D1Image* pObject, ref D2DDeviceImage rcwResult)
        {
            rcwResult = new D2DDeviceImage(pObject);
        }

        internal static unsafe void WrapD2DFactory(ID2D1Factory* pObject, ref D2DFactory rcwResult)
        {
            rcwResult = new D2DFactory(pObject);
        }

        internal static unsafe void WrapD2DFactory1(ID2D1Factory1* pObject, ref D2DFactory1 rcwResult)
        {
            // ID2D1Factory1 extends ID2D1Factory. Neither factory interface derives from
            // ID2D1Resource.
            rcwResult = new D2DFactory1(pObject);
        }

        internal static unsafe void WrapD2DDrawInfo(ID2D1DrawInfo* pObject, ref D2DDrawInfo rcwResult)
        {
            // ID2D1DrawInfo extends ID2D1RenderInfo, which is wrapped separately by
            // WrapD2DRenderInfo.
            rcwResult = new D2DDrawInfo(pObject);
        }

        internal static unsafe void WrapD2DDrawingStateBlock(ID2D1DrawingStateBlock* pObject, ref D2DDrawingStateBlock rcwResult)
        {
            rcwResult = new D2DDrawingStateBlock(pObject);
        }

        internal static unsafe void WrapD2DDrawingStateBlock1(ID2D1DrawingStateBlock1* pObject, ref D2DDrawingStateBlock1 rcwResult)
        {
            // ID2D1DrawingStateBlock1 extends ID2D1DrawingStateBlock, and each gets its own
            // wrapper here.
            rcwResult = new D2DDrawingStateBlock1(pObject);
        }

        internal static unsafe void WrapD2DEffect(ID2D1Effect* pObject, ref D2DEffect rcwResult)
        {
            // ID2D1Effect derives from ID2D1Properties, so an effect pointer can also be wrapped
            // as D2DProperties after a cast.
            rcwResult = new D2DEffect(pObject);
        }

        internal static unsafe void WrapD2DEffectContext(ID2D1EffectContext* pObject, ref D2DEffectContext rcwResult)
        {
            // ID2D1EffectContext derives directly from IUnknown, so the only other method that can
            // take it after a cast is WrapComObjectRef.
            rcwResult = new D2DEffectContext(pObject);
        }

        internal static unsafe void WrapD2DEllipseGeometry(ID2D1EllipseGeometry* pObject, ref D2DEllipseGeometry rcwResult)
        {
            // The ellipse, group, path, rectangle, rounded-rectangle and transformed geometry
            // interfaces wrapped here all derive from ID2D1Geometry.
            rcwResult = new D2DEllipseGeometry(pObject);
        }

        internal static unsafe void WrapD2DGdiInteropRenderTarget(ID2D1GdiInteropRenderTarget* pObject, ref D2DGdiInteropRenderTarget rcwResult)
        {
            // ID2D1GdiInteropRenderTarget derives directly from IUnknown, not from
            // ID2D1RenderTarget. A pointer to it cannot stand in for a render-target pointer.
            rcwResult = new D2DGdiInteropRenderTarget(pObject);
        }

        internal static unsafe void WrapD2DGeometry(ID2D1Geometry* pObject, ref D2DGeometry rcwResult)
        {
            rcwResult = new D2DGeometry(pObject);
        }

        internal static unsafe void WrapD2DGeometryGroup(ID2D1GeometryGroup* pObject, ref D2DGeometryGroup rcwResult)
        {
            rcwResult = new D2DGeometryGroup(pObject);
        }

        internal static unsafe void WrapD2DGeometryRealization(ID2D1GeometryRealization* pObject, ref D2DGeometryRealization rcwResult)
        {
            // ID2D1GeometryRealization derives from ID2D1Resource, not from ID2D1Geometry, so it
            // does not fit WrapD2DGeometry.
            rcwResult = new D2DGeometryRealization(pObject);
        }

        internal static unsafe void WrapD2DGeometrySink(ID2D1GeometrySink* pObject, ref D2DGeometrySink rcwResult)
        {
            // ID2D1GeometrySink extends ID2D1SimplifiedGeometrySink, so a geometry-sink pointer
            // can also be cast and given to WrapD2DSimplifiedGeometrySink.
            rcwResult = new D2DGeometrySink(pObject);
        }

        internal static unsafe void WrapD2DGradientStopCollection(ID2D1GradientStopCollection* pObject, ref D2DGradientStopCollection rcwResult)
        {
            rcwResult = new D2DGradientStopCollection(pObject);
        }

        internal static unsafe void WrapD2DGradientStopCollection1(ID2D1GradientStopCollection1* pObject, ref D2DGradientStopCollection1 rcwResult)
        {
            // ID2D1GradientStopCollection1 extends ID2D1GradientStopCollection.
            rcwResult = new D2DGradientStopCollection1(pObject);
        }

        internal static unsafe void WrapD2DHwndRenderTarget(ID2D1HwndRenderTarget* pObject, ref D2DHwndRenderTarget rcwResult)
        {
            rcwResult = new D2DHwndRenderTarget(pObject);
        }

        internal static unsafe void WrapD2DImageBrush(ID2D1ImageBrush* pObject, ref D2DImageBrush rcwResult)
        {
            // ID2D1ImageBrush derives from ID2D1Brush, like the other brush interfaces.
            rcwResult = new D2DImageBrush(pObject);
        }

        internal static unsafe void WrapD2DImageSource(ID2D1ImageSource* pObject, ref D2DImageSource rcwResult)
        {
            // ID2D1ImageSource derives from ID2D1Image, and ID2D1ImageSourceFromWic, below,
            // derives from ID2D1ImageSource.
            rcwResult = new D2DImageSource(pObject);
        }

        /// <summary>
        /// ID2D1ImageSourceFromWic maps to the D2DImageSourceFromBitmapSource wrapper.
        /// </summary>
        internal static unsafe void WrapD2DImageSourceFromBitmapSource(ID2D1ImageSourceFromWic* pObject, ref D2DImageSourceFromBitmapSource rcwResult)
        {
            rcwResult = new D2DImageSourceFromBitmapSource(pObject);
        }

        internal static unsafe void WrapD2DLayer(ID2D1Layer* pObject, ref D2DLayer rcwResult)
        {
            rcwResult = new D2DLayer(pObject);
        }

        internal static unsafe void WrapD2DLinearGradientBrush(ID2D1LinearGradientBrush* pObject, ref D2DLinearGradientBrush rcwResult)
        {
            rcwResult = new D2DLinearGradientBrush(pObject);
        }

        internal static unsafe void WrapD2DMesh(ID2D1Mesh* pObject, ref D2DMesh rcwResult)
        {
            rcwResult = new D2DMesh(pObject);
        }

        internal static unsafe void WrapD2DMultithread(ID2D1Multithread* pObject, ref D2DMultithread rcwResult)
        {
            // ID2D1Multithread derives directly from IUnknown rather than from ID2D1Resource.
            rcwResult = new D2DMultithread(pObject);
        }

        internal static unsafe void WrapD2DOffsetTransform(ID2D1OffsetTransform* pObject, ref D2DOffsetTransform rcwResult)
        {
            // ID2D1OffsetTransform derives directly from ID2D1TransformNode.
            rcwResult = new D2DOffsetTransform(pObject);
        }

        internal static unsafe void WrapD2DPathGeometry(ID2D1PathGeometry* pObject, ref D2DPathGeometry rcwResult)
        {
            rcwResult = new D2DPathGeometry(pObject);
        }

        internal static unsafe void WrapD2DPathGeometry1(ID2D1PathGeometry1* pObject, ref D2DPathGeometry1 rcwResult)
        {
            // ID2D1PathGeometry1 extends ID2D1PathGeometry, which in turn derives from
            // ID2D1Geometry.
            rcwResult = new D2DPathGeometry1(pObject);
        }

        internal static unsafe void WrapD2DProperties(ID2D1Properties* pObject, ref D2DProperties rcwResult)
        {
            rcwResult = new D2DProperties(pObject);
        }

        internal static unsafe void WrapD2DRadialGradientBrush(ID2D1RadialGradientBrush* pObject, ref D2DRadialGradientBrush rcwResult)
        {
            rcwResult = new D2DRadialGradientBrush(pObject);
        }

        internal static unsafe void WrapD2DRectangleGeometry(ID2D1RectangleGeometry* pObject, ref D2DRectangleGeometry rcwResult)
        {
            rcwResult = new D2DRectangleGeometry(pObject);
        }

        internal static unsafe void WrapD2DRenderInfo(ID2D1RenderInfo* pObject, ref D2DRenderInfo rcwResult)
        {
            rcwResult = new D2DRenderInfo(pObject);
        }

        internal static unsafe void WrapD2DRenderTarget(ID2D1RenderTarget* pObject, ref D2DRenderTarget rcwResult)
        {
            // ID2D1RenderTarget is the base of the bitmap, DC and HWND render targets and of every
            // device context wrapped here.
            rcwResult = new D2DRenderTarget(pObject);
        }

        internal static unsafe void WrapD2DResource(ID2D1Resource* pObject, ref D2DResource rcwResult)
        {
            // Many Direct2D interfaces wrapped here derive from ID2D1Resource, so their pointers
            // can be cast and wrapped as a plain D2DResource when only the shared methods are
            // needed.
            rcwResult = new D2DResource(pObject);
        }

        internal static unsafe void WrapD2DRoundedRectangleGeometry(ID2D1RoundedRectangleGeometry* pObject, ref D2DRoundedRectangleGeometry rcwResult)
        {
            rcwResult = new D2DRoundedRectangleGeometry(pObject);
        }

        internal static unsafe void WrapD2DSimplifiedGeometrySink(ID2D1SimplifiedGeometrySink* pObject, ref D2DSimplifiedGeometrySink rcwResult)
        {
            // ID2D1SimplifiedGeometrySink derives directly from IUnknown and is the base of
            // ID2D1GeometrySink.
            rcwResult = new D2DSimplifiedGeometrySink(pObject);
        }

        internal static unsafe void WrapD2DSolidColorBrush(ID2D1SolidColorBrush* pObject, ref D2DSolidColorBrush rcwResult)
        {
            rcwResult = new D2DSolidColorBrush(pObject);
        }

        internal static unsafe void WrapD2DStrokeStyle(ID2D1StrokeStyle* pObject, ref D2DStrokeStyle rcwResult)
        {
            rcwResult = new D2DStrokeStyle(pObject);
        }

        internal static unsafe void WrapD2DStrokeStyle1(ID2D1StrokeStyle1* pObject, ref D2DStrokeStyle1 rcwResult)
        {
            // ID2D1StrokeStyle1 extends ID2D1StrokeStyle.
            rcwResult = new D2DStrokeStyle1(pObject);
        }

        internal static unsafe void WrapD2DSvgDocument(ID2D1SvgDocument* pObject, ref D2DSvgDocument rcwResult)
        {
            // ID2D1SvgDocument and ID2D1SvgElement both derive from ID2D1Resource, and neither
            // derives from the other.
            rcwResult = new D2DSvgDocument(pObject);
        }

        internal static unsafe void WrapD2DSvgElement(ID2D1SvgElement* pObject, ref D2DSvgElement rcwResult)
        {
            rcwResult = new D2DSvgElement(pObject);
        }

        internal static unsafe void WrapD2DTessellationSink(ID2D1TessellationSink* pObject, ref D2DTessellationSink rcwResult)
        {
            rcwResult = new D2DTessellationSink(pObject);
        }

        internal static unsafe void WrapD2DTransform(ID2D1Transform* pObject, ref D2DTransform rcwResult)
        {
            // ID2D1Transform derives from ID2D1TransformNode.
            rcwResult = new D2DTransform(pObject);
        }

        internal static unsafe void WrapD2DTransformedGeometry(ID2D1TransformedGeometry* pObject, ref D2DTransformedGeometry rcwResult)
        {
            rcwResult = new D2DTransformedGeometry(pObject);
        }

        internal static unsafe void WrapD2DTransformedImageSource(ID2D1TransformedImageSource* pObject, ref D2DTransformedImageSource rcwResult)
        {
            // ID2D1TransformedImageSource derives from ID2D1Image, not from ID2D1ImageSource.
            rcwResult = new D2DTransformedImageSource(pObject);
        }

        internal static unsafe void WrapD2DTransformGraph(ID2D1TransformGraph* pObject, ref D2DTransformGraph rcwResult)
        {
            rcwResult = new D2DTransformGraph(pObject);
        }

        internal static unsafe void WrapD2DTransformNode(ID2D1TransformNode* pObject, ref D2DTransformNode rcwResult)
        {
            // ID2D1TransformNode is the base of the transform, concrete, blend, border, offset and
            // bounds-adjustment interfaces wrapped above.
            rcwResult = new D2DTransformNode(pObject);
        }

        /// <summary>
        /// Direct3D 11 wrappers for the device, its children and its immediate context.
        /// </summary>
        internal static unsafe void WrapD3D11Device(ID3D11Device* pObject, ref D3D11Device rcwResult)
        {
            rcwResult = new D3D11Device(pObject);
        }

        internal static unsafe void WrapD3D11DeviceChild(ID3D11DeviceChild* pObject, ref D3D11DeviceChild rcwResult)
        {
            // ID3D11DeviceChild is the base of ID3D11DeviceContext, so a context pointer can also
            // be cast and wrapped as a D3D11DeviceChild.
            rcwResult = new D3D11DeviceChild(pObject);
        }

        internal static unsafe void WrapD3D11DeviceContext(ID3D11DeviceContext* pObject, ref D3D11DeviceContext rcwResult)
        {
            // The immediate context has its own wrapper type, separate from the device that owns
            // it.
            rcwResult = new D3D11DeviceContext(pObject);
        }

        /// <summary>
        /// DirectWrite wrappers for factories, fonts, text formats and layouts.
        /// </summary>
        internal static unsafe void WrapDWFactory(IDWriteFactory* pObject, ref DWFactory rcwResult)
        {
            rcwResult = new DWFactory(pObject);
        }

        internal static unsafe void WrapDWFont(IDWriteFont* pObject, ref DWFont rcwResult)
        {
            rcwResult = new DWFont(pObject);
        }

        internal static unsafe void WrapDWFontCollection(IDWriteFontCollection* pObject, ref DWFontCollection rcwResult)
        {
            rcwResult = new DWFontCollection(pObject);
        }

        internal static unsafe void WrapDWFontFamily(IDWriteFontFamily* pObject, ref DWFontFamily rcwResult)
        {
            // IDWriteFontFamily extends IDWriteFontList, so a family pointer can also be cast and
            // wrapped as a DWFontList.
            rcwResult = new DWFontFamily(pObject);
        }

        internal static unsafe void WrapDWFontList(IDWriteFontList* pObject, ref DWFontList rcwResult)
        {
            rcwResult = new DWFontList(pObject);
        }

        internal static unsafe void WrapDWGdiInterop(IDWriteGdiInterop* pObject, ref DWGdiInterop rcwResult)
        {
            rcwResult = new DWGdiInterop(pObject);
        }

        internal static unsafe void WrapDWInlineObject(IDWriteInlineObject* pObject, ref DWInlineObject rcwResult)
        {
            rcwResult = new DWInlineObject(pObject);
        }

        internal static unsafe void WrapDWLocalizedStrings(IDWriteLocalizedStrings* pObject, ref DWLocalizedStrings rcwResult)
        {
            rcwResult = new DWLocalizedStrings(pObject);
        }

        internal static unsafe void WrapDWTextFormat(IDWriteTextFormat* pObject, ref DWTextFormat rcwResult)
        {
            rcwResult = new DWTextFormat(pObject);
        }

        internal static unsafe void WrapDWTextLayout(IDWriteTextLayout* pObject, ref DWTextLayout rcwResult)
        {
            // IDWriteTextLayout extends IDWriteTextFormat, so a layout pointer can also be given
            // to WrapDWTextFormat after a cast.
            rcwResult = new DWTextLayout(pObject);
        }

        /// <summary>
        /// IDWriteRenderingParams maps to the DWTextRenderingParams wrapper.
        /// </summary>
        internal static unsafe void WrapDWTextRenderingParams(IDWriteRenderingParams* pObject, ref DWTextRenderingParams rcwResult)
        {
            rcwResult = new DWTextRenderingParams(pObject);
        }

        internal static unsafe void WrapDWTypography(IDWriteTypography* pObject, ref DWTypography rcwResult)
        {
            rcwResult = new DWTypography(pObject);
        }

        /// <summary>
        /// DXGI wrappers. Each numbered adapter, device, factory or swap chain interface gets its
        /// own wrapper type.
        /// </summary>
        internal static unsafe void WrapDxgiAdapter(IDXGIAdapter* pObject, ref DxgiAdapter rcwResult)
        {
            rcwResult = new DxgiAdapter(pObject);
        }

        internal static unsafe void WrapDxgiAdapter1(IDXGIAdapter1* pObject, ref DxgiAdapter1 rcwResult)
        {
            // IDXGIAdapter1 through IDXGIAdapter4 form a chain above IDXGIAdapter, each extending
            // the previous interface.
            rcwResult = new DxgiAdapter1(pObject);
        }

        internal static unsafe void WrapDxgiAdapter2(IDXGIAdapter2* pObject, ref DxgiAdapter2 rcwResult)
        {
            rcwResult = new DxgiAdapter2(pObject);
        }

        internal static unsafe void WrapDxgiAdapter3(IDXGIAdapter3* pObject, ref DxgiAdapter3 rcwResult)
        {
            rcwResult = new DxgiAdapter3(pObject);
        }

        internal static unsafe void WrapDxgiAdapter4(IDXGIAdapter4* pObject, ref DxgiAdapter4 rcwResult)
        {
            // The highest adapter level has its own wrapper. Wrapping the same pointer through a
            // lower-level method gives a different wrapper type.
            rcwResult = new DxgiAdapter4(pObject);
        }

        internal static unsafe void WrapDxgiDevice(IDXGIDevice* pObject, ref DxgiDevice rcwResult)
        {
            rcwResult = new DxgiDevice(pObject);
        }

        internal static unsafe void WrapDxgiDevice1(IDXGIDevice1* pObject, ref DxgiDevice1 rcwResult)
        {
            // IDXGIDevice1 extends IDXGIDevice.
            rcwResult = new DxgiDevice1(pObject);
        }

        internal static unsafe void WrapDxgiDeviceSubObject(IDXGIDeviceSubObject* pObject, ref DxgiDeviceSubObject rcwResult)
        {
            // IDXGIDeviceSubObject is the base of IDXGIKeyedMutex, IDXGISurface and
            // IDXGISwapChain, all of which are wrapped here.
            rcwResult = new DxgiDeviceSubObject(pObject);
        }

        internal static unsafe void WrapDxgiFactory(IDXGIFactory* pObject, ref DxgiFactory rcwResult)
        {
            rcwResult = new DxgiFactory(pObject);
        }

        internal static unsafe void WrapDxgiFactory1(IDXGIFactory1* pObject, ref DxgiFactory1 rcwResult)
        {
            // IDXGIFactory1 through IDXGIFactory4 form a chain above IDXGIFactory.
            rcwResult = new DxgiFactory1(pObject);
        }

        internal static unsafe void WrapDxgiFactory2(IDXGIFactory2* pObject, ref DxgiFactory2 rcwResult)
        {
            rcwResult = new DxgiFactory2(pObject);
        }

        internal static unsafe void WrapDxgiFactory3(IDXGIFactory3* pObject, ref DxgiFactory3 rcwResult)
        {
            rcwResult = new DxgiFactory3(pObject);
        }

        internal static unsafe void WrapDxgiFactory4(IDXGIFactory4* pObject, ref DxgiFactory4 rcwResult)
        {
            rcwResult = new DxgiFactory4(pObject);
        }

        internal static unsafe void WrapDxgiKeyedMutex(IDXGIKeyedMutex* pObject, ref DxgiKeyedMutex rcwResult)
        {
            rcwResult = new DxgiKeyedMutex(pObject);
        }

        internal static unsafe void WrapDxgiObject(IDXGIObject* pObject, ref DxgiObject rcwResult)
        {
            // Each other DXGI interface wrapped here derives from IDXGIObject. Any of those
            // pointers can be cast and wrapped as a DxgiObject.
            rcwResult = new DxgiObject(pObject);
        }

        internal static unsafe void WrapDxgiOutput(IDXGIOutput* pObject, ref DxgiOutput rcwResult)
        {
            rcwResult = new DxgiOutput(pObject);
        }

        internal static unsafe void WrapDxgiSurface(IDXGISurface* pObject, ref DxgiSurface rcwResult)
        {
            rcwResult = new DxgiSurface(pObject);
        }

        internal static unsafe void WrapDxgiSwapChain(IDXGISwapChain* pObject, ref DxgiSwapChain rcwResult)
        {
            rcwResult = new DxgiSwapChain(pObject);
        }

        internal static unsafe void WrapDxgiSwapChain1(IDXGISwapChain1* pObject, ref DxgiSwapChain1 rcwResult)
        {
            // IDXGISwapChain1 extends IDXGISwapChain.
            rcwResult = new DxgiSwapChain1(pObject);
        }

        /// <summary>
        /// Windows Imaging Component wrappers for codecs, metadata, palettes and pixel formats.
        /// </summary>
        internal static unsafe void WrapWICBitmapCodecInfo(IWICBitmapCodecInfo* pObject, ref WICBitmapCodecInfo rcwResult)
        {
            // IWICBitmapCodecInfo extends IWICComponentInfo, and the decoder-info and encoder-info
            // interfaces extend IWICBitmapCodecInfo.
            rcwResult = new WICBitmapCodecInfo(pObject);
        }

        internal static unsafe void WrapWICBitmapDecoder(IWICBitmapDecoder* pObject, ref WICBitmapDecoder rcwResult)
        {
            rcwResult = new WICBitmapDecoder(pObject);
        }

        internal static unsafe void WrapWICBitmapDecoderInfo(IWICBitmapDecoderInfo* pObject, ref WICBitmapDecoderInfo rcwResult)
        {
            rcwResult = new WICBitmapDecoderInfo(pObject);
        }

        internal static unsafe void WrapWICBitmapEncoder(IWICBitmapEncoder* pObject, ref WICBitmapEncoder rcwResult)
        {
            rcwResult = new WICBitmapEncoder(pObject);
        }

        internal static unsafe void WrapWICBitmapEncoderInfo(IWICBitmapEncoderInfo* pObject, ref WICBitmapEncoderInfo rcwResult)
        {
            rcwResult = new WICBitmapEncoderInfo(pObject);
        }

        internal static unsafe void WrapWICBitmapFrameEncode(IWICBitmapFrameEncode* pObject, ref WICBitmapFrameEncode rcwResult)
        {
            rcwResult = new WICBitmapFrameEncode(pObject);
        }

        internal static unsafe void WrapWICFastMetadataEncoder(IWICFastMetadataEncoder* pObject, ref WICFastMetadataEncoder rcwResult)
        {
            rcwResult = new WICFastMetadataEncoder(pObject);
        }

        internal static unsafe void WrapWICFormatConverterInfo(IWICFormatConverterInfo* pObject, ref WICFormatConverterInfo rcwResult)
        {
            // IWICFormatConverterInfo derives from IWICComponentInfo.
            rcwResult = new WICFormatConverterInfo(pObject);
        }

        /// <summary>
        /// IWICComponentFactory gets its own wrapper type, separate from WICImagingFactory.
        /// </summary>
        internal static unsafe void WrapWICComponentFactory(IWICComponentFactory* pObject, ref WICComponentFactory rcwResult)
        {
            // IWICComponentFactory extends IWICImagingFactory. The same pointer cast to the base
            // type and passed to WrapWICImagingFactory yields a WICImagingFactory instead.
            rcwResult = new WICComponentFactory(pObject);
        }

        internal static unsafe void WrapWICComponentInfo(IWICComponentInfo* pObject, ref WICComponentInfo rcwResult)
        {
            rcwResult = new WICComponentInfo(pObject);
        }

        internal static unsafe void WrapWICImagingFactory(IWICImagingFactory* pObject, ref WICImagingFactory rcwResult)
        {
            rcwResult = new WICImagingFactory(pObject);
        }

        internal static unsafe void WrapWICMetadataBlockReader(IWICMetadataBlockReader* pObject, ref WICMetadataBlockReader rcwResult)
        {
            rcwResult = new WICMetadataBlockReader(pObject);
        }

        internal static unsafe void WrapWICMetadataBlockWriter(IWICMetadataBlockWriter* pObject, ref WICMetadataBlockWriter rcwResult)
        {
            // IWICMetadataBlockWriter extends IWICMetadataBlockReader, so a writer pointer can
            // also be wrapped as a block reader after a cast.
            rcwResult = new WICMetadataBlockWriter(pObject);
        }

        internal static unsafe void WrapWICMetadataHandlerInfo(IWICMetadataHandlerInfo* pObject, ref WICMetadataHandlerInfo rcwResult)
        {
            rcwResult = new WICMetadataHandlerInfo(pObject);
        }

        internal static unsafe void WrapWICMetadataQueryReader(IWICMetadataQueryReader* pObject, ref WICMetadataQueryReader rcwResult)
        {
            rcwResult = new WICMetadataQueryReader(pObject);
        }

        internal static unsafe void WrapWICMetadataQueryWriter(IWICMetadataQueryWriter* pObject, ref WICMetadataQueryWriter rcwResult)
        {
            // IWICMetadataQueryWriter extends IWICMetadataQueryReader.
            rcwResult = new WICMetadataQueryWriter(pObject);
        }

        internal static unsafe void WrapWICMetadataReader(IWICMetadataReader* pObject, ref WICMetadataReader rcwResult)
        {
            rcwResult = new WICMetadataReader(pObject);
        }

        internal static unsafe void WrapWICMetadataReaderInfo(IWICMetadataReaderInfo* pObject, ref WICMetadataReaderInfo rcwResult)
        {
            // IWICMetadataReaderInfo and IWICMetadataWriterInfo both extend
            // IWICMetadataHandlerInfo.
            rcwResult = new WICMetadataReaderInfo(pObject);
        }

        internal static unsafe void WrapWICMetadataWriter(IWICMetadataWriter* pObject, ref WICMetadataWriter rcwResult)
        {
            // IWICMetadataWriter extends IWICMetadataReader.
            rcwResult = new WICMetadataWriter(pObject);
        }

        internal static unsafe void WrapWICMetadataWriterInfo(IWICMetadataWriterInfo* pObject, ref WICMetadataWriterInfo rcwResult)
        {
            rcwResult = new WICMetadataWriterInfo(pObject);
        }

        internal static unsafe void WrapWICPalette(IWICPalette* pObject, ref WICPalette rcwResult)
        {
            rcwResult = new WICPalette(pObject);
        }

        internal static unsafe void WrapWICPixelFormatInfo(IWICPixelFormatInfo* pObject, ref WICPixelFormatInfo rcwResult)
        {
            // IWICPixelFormatInfo derives from IWICComponentInfo.
            rcwResult = new WICPixelFormatInfo(pObject);
        }

        internal static unsafe void WrapWICPixelFormatInfo2(IWICPixelFormatInfo2* pObject, ref WICPixelFormatInfo2 rcwResult)
        {
            // IWICPixelFormatInfo2 extends IWICPixelFormatInfo, so a caller holding only the older
            // pointer type cannot reach this method without a cast.
            rcwResult = new WICPixelFormatInfo2(pObject);
        }
    }
}
