using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel;

internal partial class ComObjectRef
{
    private unsafe IUnknown* m_pObject;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected unsafe IUnknown* GetNativeObjectNoAddRef()
    {
        return m_pObject;
    }

    void FinalizeSetNativeObject()
    {
        FinalizeSetNativeObjectFinish();
    }

    protected virtual void OnBeforeFinalRelease()
    {
    }

    protected virtual void OnAfterFinalRelease()
    {
    }

    protected virtual void OnBeforeAddRef()
    {
    }

    protected virtual void OnAfterAddRef()
    {
    }

    protected virtual void OnBeforeRelease()
    {
    }

    protected virtual void OnAfterRelease()
    {
    }

    protected virtual void OnBeforeQueryInterface()
    {
    }

    protected virtual void OnAfterQueryInterface()
    {
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy2(
        IObjectRef? innerRef,
        IUnknown* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        var objectRefFactory = s_factoryMap.TryGetFactory(interfaceType);

        if (objectRefFactory is null)
        {
            return null;
        }

        return objectRefFactory.TryCreateProxy(innerRef, pUnknown, interfaceType, proxyOptions);
    }

    internal static unsafe IObjectRef? TryCreateWrapper2(
        IUnknown* pUnknown,
        Type interfaceType)
    {
        var objectRefFactory = s_factoryMap.TryGetFactory(interfaceType);

        if (objectRefFactory is null)
        {
            return null;
        }

        return objectRefFactory.TryCreateWrapper(pUnknown, interfaceType);
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing)
            {
                FinalizeSetNativeObject();
            }
            else
            {
                FinalizeSetNativeObjectFinish();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    internal static unsafe void WrapUIAInterpolator(
        IUIAnimationInterpolator* pObject,
        ref Animation.UIAInterpolator rcwResult)
    {
        rcwResult = new Animation.UIAInterpolator(pObject);
    }

    internal static unsafe void WrapUIAManager(
        IUIAnimationManager* pObject,
        ref Animation.UIAManager rcwResult)
    {
        rcwResult = new Animation.UIAManager(pObject);
    }

    internal static unsafe void WrapUIAStoryboard(
        IUIAnimationStoryboard* pObject,
        ref Animation.UIAStoryboard rcwResult)
    {
        rcwResult = new Animation.UIAStoryboard(pObject);
    }

    internal static unsafe void WrapUIATimer(
        IUIAnimationTimer* pObject,
        ref Animation.UIATimer rcwResult)
    {
        rcwResult = new Animation.UIATimer(pObject);
    }

    internal static unsafe void WrapUIATransition(
        IUIAnimationTransition* pObject,
        ref Animation.UIATransition rcwResult)
    {
        rcwResult = new Animation.UIATransition(pObject);
    }

    internal static unsafe void WrapUIATransitionFactory(
        IUIAnimationTransitionFactory* pObject,
        ref Animation.UIATransitionFactory rcwResult)
    {
        rcwResult = new Animation.UIATransitionFactory(pObject);
    }

    internal static unsafe void WrapUIATransitionLibrary(
        IUIAnimationTransitionLibrary* pObject,
        ref Animation.UIATransitionLibrary rcwResult)
    {
        rcwResult = new Animation.UIATransitionLibrary(pObject);
    }

    internal static unsafe void WrapUIAVariable(
        IUIAnimationVariable* pObject,
        ref Animation.UIAVariable rcwResult)
    {
        rcwResult = new Animation.UIAVariable(pObject);
    }

    internal static unsafe void WrapComObject(
        IUnknown* pObject,
        ref ComObjectRef rcwResult)
    {
        rcwResult = new ComObjectRef(pObject);
    }

    internal static unsafe void WrapObjectRefEnumerable(
        IEnumUnknown* pObject,
        ref ObjectRefEnumerable rcwResult)
    {
        rcwResult = new ObjectRefEnumerable(pObject);
    }

    internal static unsafe void WrapPropertyBag2(
        TerraFX.Interop.Windows.IPropertyBag2* pObject,
        ref PropertyBag2 rcwResult)
    {
        rcwResult = new PropertyBag2(pObject);
    }

    internal static unsafe void WrapStringEnumerable(
        IEnumString* pObject,
        ref StringEnumerable rcwResult)
    {
        rcwResult = new StringEnumerable(pObject);
    }

    internal static unsafe void WrapD2DBitmapBrush(
        ID2D1BitmapBrush* pObject,
        ref Direct2D1.D2DBitmapBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DBitmapBrush(pObject);
    }

    internal static unsafe void WrapD2DBitmapBrush1(
        ID2D1BitmapBrush1* pObject,
        ref Direct2D1.D2DBitmapBrush1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DBitmapBrush1(pObject);
    }

    internal static unsafe void WrapD2DBitmapRenderTarget(
        ID2D1BitmapRenderTarget* pObject,
        ref Direct2D1.D2DBitmapRenderTarget rcwResult)
    {
        rcwResult = new Direct2D1.D2DBitmapRenderTarget(pObject);
    }

    internal static unsafe void WrapD2DBlendTransform(
        ID2D1BlendTransform* pObject,
        ref Direct2D1.D2DBlendTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DBlendTransform(pObject);
    }

    internal static unsafe void WrapD2DBorderTransform(
        ID2D1BorderTransform* pObject,
        ref Direct2D1.D2DBorderTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DBorderTransform(pObject);
    }

    internal static unsafe void WrapD2DBoundsAdjustmentTransform(
        ID2D1BoundsAdjustmentTransform* pObject,
        ref Direct2D1.D2DBoundsAdjustmentTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DBoundsAdjustmentTransform(pObject);
    }

    internal static unsafe void WrapD2DBrush(
        ID2D1Brush* pObject,
        ref Direct2D1.D2DBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DBrush(pObject);
    }

    internal static unsafe void WrapD2DColorContext(
        ID2D1ColorContext* pObject,
        ref Direct2D1.D2DColorContext rcwResult)
    {
        rcwResult = new Direct2D1.D2DColorContext(pObject);
    }

    internal static unsafe void WrapD2DCommandList(
        ID2D1CommandList* pObject,
        ref Direct2D1.D2DCommandList rcwResult)
    {
        rcwResult = new Direct2D1.D2DCommandList(pObject);
    }

    internal static unsafe void WrapD2DConcreteTransform(
        ID2D1ConcreteTransform* pObject,
        ref Direct2D1.D2DConcreteTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DConcreteTransform(pObject);
    }

    internal static unsafe void WrapD2DDCRenderTarget(
        ID2D1DCRenderTarget* pObject,
        ref Direct2D1.D2DDCRenderTarget rcwResult)
    {
        rcwResult = new Direct2D1.D2DDCRenderTarget(pObject);
    }

    internal static unsafe void WrapD2DDevice(
        ID2D1Device* pObject,
        ref Direct2D1.D2DDevice rcwResult)
    {
        rcwResult = new Direct2D1.D2DDevice(pObject);
    }

    internal static unsafe void WrapD2DDevice1(
        ID2D1Device1* pObject,
        ref Direct2D1.D2DDevice1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDevice1(pObject);
    }

    internal static unsafe void WrapD2DDevice2(
        ID2D1Device2* pObject,
        ref Direct2D1.D2DDevice2 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDevice2(pObject);
    }

    internal static unsafe void WrapD2DDeviceBitmap(
        ID2D1Bitmap* pObject,
        ref Direct2D1.D2DDeviceBitmap rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceBitmap(pObject);
    }

    internal static unsafe void WrapD2DDeviceBitmap1(
        ID2D1Bitmap1* pObject,
        ref Direct2D1.D2DDeviceBitmap1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceBitmap1(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext(
        ID2D1DeviceContext* pObject,
        ref Direct2D1.D2DDeviceContext rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext1(
        ID2D1DeviceContext1* pObject,
        ref Direct2D1.D2DDeviceContext1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext1(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext2(
        ID2D1DeviceContext2* pObject,
        ref Direct2D1.D2DDeviceContext2 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext2(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext3(
        ID2D1DeviceContext3* pObject,
        ref Direct2D1.D2DDeviceContext3 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext3(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext4(
        ID2D1DeviceContext4* pObject,
        ref Direct2D1.D2DDeviceContext4 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext4(pObject);
    }

    internal static unsafe void WrapD2DDeviceContext5(
        ID2D1DeviceContext5* pObject,
        ref Direct2D1.D2DDeviceContext5 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceContext5(pObject);
    }

    internal static unsafe void WrapD2DDeviceImage(
        ID2D1Image* pObject,
        ref Direct2D1.D2DDeviceImage rcwResult)
    {
        rcwResult = new Direct2D1.D2DDeviceImage(pObject);
    }

    internal static unsafe void WrapD2DFactory(
        ID2D1Factory* pObject,
        ref Direct2D1.D2DFactory rcwResult)
    {
        rcwResult = new Direct2D1.D2DFactory(pObject);
    }

    internal static unsafe void WrapD2DFactory1(
        ID2D1Factory1* pObject,
        ref Direct2D1.D2DFactory1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DFactory1(pObject);
    }

    internal static unsafe void WrapD2DDrawInfo(
        ID2D1DrawInfo* pObject,
        ref Direct2D1.D2DDrawInfo rcwResult)
    {
        rcwResult = new Direct2D1.D2DDrawInfo(pObject);
    }

    internal static unsafe void WrapD2DDrawingStateBlock(
        ID2D1DrawingStateBlock* pObject,
        ref Direct2D1.D2DDrawingStateBlock rcwResult)
    {
        rcwResult = new Direct2D1.D2DDrawingStateBlock(pObject);
    }

    internal static unsafe void WrapD2DDrawingStateBlock1(
        ID2D1DrawingStateBlock1* pObject,
        ref Direct2D1.D2DDrawingStateBlock1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DDrawingStateBlock1(pObject);
    }

    internal static unsafe void WrapD2DEffect(
        ID2D1Effect* pObject,
        ref Direct2D1.D2DEffect rcwResult)
    {
        rcwResult = new Direct2D1.D2DEffect(pObject);
    }

    internal static unsafe void WrapD2DEffectContext(
        ID2D1EffectContext* pObject,
        ref Direct2D1.D2DEffectContext rcwResult)
    {
        rcwResult = new Direct2D1.D2DEffectContext(pObject);
    }

    internal static unsafe void WrapD2DEllipseGeometry(
        ID2D1EllipseGeometry* pObject,
        ref Direct2D1.D2DEllipseGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DEllipseGeometry(pObject);
    }

    internal static unsafe void WrapD2DGdiInteropRenderTarget(
        ID2D1GdiInteropRenderTarget* pObject,
        ref Direct2D1.D2DGdiInteropRenderTarget rcwResult)
    {
        rcwResult = new Direct2D1.D2DGdiInteropRenderTarget(pObject);
    }

    internal static unsafe void WrapD2DGeometry(
        ID2D1Geometry* pObject,
        ref Direct2D1.D2DGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DGeometry(pObject);
    }

    internal static unsafe void WrapD2DGeometryGroup(
        ID2D1GeometryGroup* pObject,
        ref Direct2D1.D2DGeometryGroup rcwResult)
    {
        rcwResult = new Direct2D1.D2DGeometryGroup(pObject);
    }

    internal static unsafe void WrapD2DGeometryRealization(
        ID2D1GeometryRealization* pObject,
        ref Direct2D1.D2DGeometryRealization rcwResult)
    {
        rcwResult = new Direct2D1.D2DGeometryRealization(pObject);
    }

    internal static unsafe void WrapD2DGeometrySink(
        ID2D1GeometrySink* pObject,
        ref Direct2D1.D2DGeometrySink rcwResult)
    {
        rcwResult = new Direct2D1.D2DGeometrySink(pObject);
    }

    internal static unsafe void WrapD2DGradientStopCollection(
        ID2D1GradientStopCollection* pObject,
        ref Direct2D1.D2DGradientStopCollection rcwResult)
    {
        rcwResult = new Direct2D1.D2DGradientStopCollection(pObject);
    }

    internal static unsafe void WrapD2DGradientStopCollection1(
        ID2D1GradientStopCollection1* pObject,
        ref Direct2D1.D2DGradientStopCollection1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DGradientStopCollection1(pObject);
    }

    internal static unsafe void WrapD2DHwndRenderTarget(
        ID2D1HwndRenderTarget* pObject,
        ref Direct2D1.D2DHwndRenderTarget rcwResult)
    {
        rcwResult = new Direct2D1.D2DHwndRenderTarget(pObject);
    }

    internal static unsafe void WrapD2DImageBrush(
        ID2D1ImageBrush* pObject,
        ref Direct2D1.D2DImageBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DImageBrush(pObject);
    }

    internal static unsafe void WrapD2DImageSource(
        ID2D1ImageSource* pObject,
        ref Direct2D1.D2DImageSource rcwResult)
    {
        rcwResult = new Direct2D1.D2DImageSource(pObject);
    }

    internal static unsafe void WrapD2DImageSourceFromBitmapSource(
        ID2D1ImageSourceFromWic* pObject,
        ref Direct2D1.D2DImageSourceFromBitmapSource rcwResult)
    {
        rcwResult = new Direct2D1.D2DImageSourceFromBitmapSource(pObject);
    }

    internal static unsafe void WrapD2DLayer(
        ID2D1Layer* pObject,
        ref Direct2D1.D2DLayer rcwResult)
    {
        rcwResult = new Direct2D1.D2DLayer(pObject);
    }

    internal static unsafe void WrapD2DLinearGradientBrush(
        ID2D1LinearGradientBrush* pObject,
        ref Direct2D1.D2DLinearGradientBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DLinearGradientBrush(pObject);
    }

    internal static unsafe void WrapD2DMesh(
        ID2D1Mesh* pObject,
        ref Direct2D1.D2DMesh rcwResult)
    {
        rcwResult = new Direct2D1.D2DMesh(pObject);
    }

    internal static unsafe void WrapD2DMultithread(
        ID2D1Multithread* pObject,
        ref Direct2D1.D2DMultithread rcwResult)
    {
        rcwResult = new Direct2D1.D2DMultithread(pObject);
    }

    internal static unsafe void WrapD2DOffsetTransform(
        ID2D1OffsetTransform* pObject,
        ref Direct2D1.D2DOffsetTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DOffsetTransform(pObject);
    }

    internal static unsafe void WrapD2DPathGeometry(
        ID2D1PathGeometry* pObject,
        ref Direct2D1.D2DPathGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DPathGeometry(pObject);
    }

    internal static unsafe void WrapD2DPathGeometry1(
        ID2D1PathGeometry1* pObject,
        ref Direct2D1.D2DPathGeometry1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DPathGeometry1(pObject);
    }

    internal static unsafe void WrapD2DProperties(
        ID2D1Properties* pObject,
        ref Direct2D1.D2DProperties rcwResult)
    {
        rcwResult = new Direct2D1.D2DProperties(pObject);
    }

    internal static unsafe void WrapD2DRadialGradientBrush(
        ID2D1RadialGradientBrush* pObject,
        ref Direct2D1.D2DRadialGradientBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DRadialGradientBrush(pObject);
    }

    internal static unsafe void WrapD2DRectangleGeometry(
        ID2D1RectangleGeometry* pObject,
        ref Direct2D1.D2DRectangleGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DRectangleGeometry(pObject);
    }

    internal static unsafe void WrapD2DRenderInfo(
        ID2D1RenderInfo* pObject,
        ref Direct2D1.D2DRenderInfo rcwResult)
    {
        rcwResult = new Direct2D1.D2DRenderInfo(pObject);
    }

    internal static unsafe void WrapD2DRenderTarget(
        ID2D1RenderTarget* pObject,
        ref Direct2D1.D2DRenderTarget rcwResult)
    {
        rcwResult = new Direct2D1.D2DRenderTarget(pObject);
    }

    internal static unsafe void WrapD2DResource(
        ID2D1Resource* pObject,
        ref Direct2D1.D2DResource rcwResult)
    {
        rcwResult = new Direct2D1.D2DResource(pObject);
    }

    internal static unsafe void WrapD2DRoundedRectangleGeometry(
        ID2D1RoundedRectangleGeometry* pObject,
        ref Direct2D1.D2DRoundedRectangleGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DRoundedRectangleGeometry(pObject);
    }

    internal static unsafe void WrapD2DSimplifiedGeometrySink(
        ID2D1SimplifiedGeometrySink* pObject,
        ref Direct2D1.D2DSimplifiedGeometrySink rcwResult)
    {
        rcwResult = new Direct2D1.D2DSimplifiedGeometrySink(pObject);
    }

    internal static unsafe void WrapD2DSolidColorBrush(
        ID2D1SolidColorBrush* pObject,
        ref Direct2D1.D2DSolidColorBrush rcwResult)
    {
        rcwResult = new Direct2D1.D2DSolidColorBrush(pObject);
    }

    internal static unsafe void WrapD2DStrokeStyle(
        ID2D1StrokeStyle* pObject,
        ref Direct2D1.D2DStrokeStyle rcwResult)
    {
        rcwResult = new Direct2D1.D2DStrokeStyle(pObject);
    }

    internal static unsafe void WrapD2DStrokeStyle1(
        ID2D1StrokeStyle1* pObject,
        ref Direct2D1.D2DStrokeStyle1 rcwResult)
    {
        rcwResult = new Direct2D1.D2DStrokeStyle1(pObject);
    }

    internal static unsafe void WrapD2DSvgDocument(
        ID2D1SvgDocument* pObject,
        ref Direct2D1.D2DSvgDocument rcwResult)
    {
        rcwResult = new Direct2D1.D2DSvgDocument(pObject);
    }

    internal static unsafe void WrapD2DSvgElement(
        ID2D1SvgElement* pObject,
        ref Direct2D1.D2DSvgElement rcwResult)
    {
        rcwResult = new Direct2D1.D2DSvgElement(pObject);
    }

    internal static unsafe void WrapD2DTessellationSink(
        ID2D1TessellationSink* pObject,
        ref Direct2D1.D2DTessellationSink rcwResult)
    {
        rcwResult = new Direct2D1.D2DTessellationSink(pObject);
    }

    internal static unsafe void WrapD2DTransform(
        ID2D1Transform* pObject,
        ref Direct2D1.D2DTransform rcwResult)
    {
        rcwResult = new Direct2D1.D2DTransform(pObject);
    }

    internal static unsafe void WrapD2DTransformedGeometry(
        ID2D1TransformedGeometry* pObject,
        ref Direct2D1.D2DTransformedGeometry rcwResult)
    {
        rcwResult = new Direct2D1.D2DTransformedGeometry(pObject);
    }

    internal static unsafe void WrapD2DTransformedImageSource(
        ID2D1TransformedImageSource* pObject,
        ref Direct2D1.D2DTransformedImageSource rcwResult)
    {
        rcwResult = new Direct2D1.D2DTransformedImageSource(pObject);
    }

    internal static unsafe void WrapD2DTransformGraph(
        ID2D1TransformGraph* pObject,
        ref Direct2D1.D2DTransformGraph rcwResult)
    {
        rcwResult = new Direct2D1.D2DTransformGraph(pObject);
    }

    internal static unsafe void WrapD2DTransformNode(
        ID2D1TransformNode* pObject,
        ref Direct2D1.D2DTransformNode rcwResult)
    {
        rcwResult = new Direct2D1.D2DTransformNode(pObject);
    }

    internal static unsafe void WrapD3D11Device(
        ID3D11Device* pObject,
        ref Direct3D11.D3D11Device rcwResult)
    {
        rcwResult = new Direct3D11.D3D11Device(pObject);
    }

    internal static unsafe void WrapD3D11DeviceChild(
        ID3D11DeviceChild* pObject,
        ref Direct3D11.D3D11DeviceChild rcwResult)
    {
        rcwResult = new Direct3D11.D3D11DeviceChild(pObject);
    }

    internal static unsafe void WrapD3D11DeviceContext(
        ID3D11DeviceContext* pObject,
        ref Direct3D11.D3D11DeviceContext rcwResult)
    {
        rcwResult = new Direct3D11.D3D11DeviceContext(pObject);
    }

    internal static unsafe void WrapDWFactory(
        IDWriteFactory* pObject,
        ref DirectWrite.DWFactory rcwResult)
    {
        rcwResult = new DirectWrite.DWFactory(pObject);
    }

    internal static unsafe void WrapDWFont(
        IDWriteFont* pObject,
        ref DirectWrite.DWFont rcwResult)
    {
        rcwResult = new DirectWrite.DWFont(pObject);
    }

    internal static unsafe void WrapDWFontCollection(
        IDWriteFontCollection* pObject,
        ref DirectWrite.DWFontCollection rcwResult)
    {
        rcwResult = new DirectWrite.DWFontCollection(pObject);
    }

    internal static unsafe void WrapDWFontFamily(
        IDWriteFontFamily* pObject,
        ref DirectWrite.DWFontFamily rcwResult)
    {
        rcwResult = new DirectWrite.DWFontFamily(pObject);
    }

    internal static unsafe void WrapDWFontList(
        IDWriteFontList* pObject,
        ref DirectWrite.DWFontList rcwResult)
    {
        rcwResult = new DirectWrite.DWFontList(pObject);
    }

    internal static unsafe void WrapDWGdiInterop(
        IDWriteGdiInterop* pObject,
        ref DirectWrite.DWGdiInterop rcwResult)
    {
        rcwResult = new DirectWrite.DWGdiInterop(pObject);
    }

    internal static unsafe void WrapDWInlineObject(
        IDWriteInlineObject* pObject,
        ref DirectWrite.DWInlineObject rcwResult)
    {
        rcwResult = new DirectWrite.DWInlineObject(pObject);
    }

    internal static unsafe void WrapDWLocalizedStrings(
        IDWriteLocalizedStrings* pObject,
        ref DirectWrite.DWLocalizedStrings rcwResult)
    {
        rcwResult = new DirectWrite.DWLocalizedStrings(pObject);
    }

    internal static unsafe void WrapDWTextFormat(
        IDWriteTextFormat* pObject,
        ref DirectWrite.DWTextFormat rcwResult)
    {
        rcwResult = new DirectWrite.DWTextFormat(pObject);
    }

    internal static unsafe void WrapDWTextLayout(
        IDWriteTextLayout* pObject,
        ref DirectWrite.DWTextLayout rcwResult)
    {
        rcwResult = new DirectWrite.DWTextLayout(pObject);
    }

    internal static unsafe void WrapDWTextRenderingParams(
        IDWriteRenderingParams* pObject,
        ref DirectWrite.DWTextRenderingParams rcwResult)
    {
        rcwResult = new DirectWrite.DWTextRenderingParams(pObject);
    }

    internal static unsafe void WrapDWTypography(
        IDWriteTypography* pObject,
        ref DirectWrite.DWTypography rcwResult)
    {
        rcwResult = new DirectWrite.DWTypography(pObject);
    }

    internal static unsafe void WrapDxgiAdapter(
        IDXGIAdapter* pObject,
        ref Dxgi.DxgiAdapter rcwResult)
    {
        rcwResult = new Dxgi.DxgiAdapter(pObject);
    }

    internal static unsafe void WrapDxgiAdapter1(
        IDXGIAdapter1* pObject,
        ref Dxgi.DxgiAdapter1 rcwResult)
    {
        rcwResult = new Dxgi.DxgiAdapter1(pObject);
    }

    internal static unsafe void WrapDxgiAdapter2(
        IDXGIAdapter2* pObject,
        ref Dxgi.DxgiAdapter2 rcwResult)
    {
        rcwResult = new Dxgi.DxgiAdapter2(pObject);
    }

    internal static unsafe void WrapDxgiAdapter3(
        IDXGIAdapter3* pObject,
        ref Dxgi.DxgiAdapter3 rcwResult)
    {
        rcwResult = new Dxgi.DxgiAdapter3(pObject);
    }

    internal static unsafe void WrapDxgiAdapter4(
        IDXGIAdapter4* pObject,
        ref Dxgi.DxgiAdapter4 rcwResult)
    {
        rcwResult = new Dxgi.DxgiAdapter4(pObject);
    }

    internal static unsafe void WrapDxgiDevice(
        IDXGIDevice* pObject,
        ref Dxgi.DxgiDevice rcwResult)
    {
        rcwResult = new Dxgi.DxgiDevice(pObject);
    }

    internal static unsafe void WrapDxgiDevice1(
        IDXGIDevice1* pObject,
        ref Dxgi.DxgiDevice1 rcwResult)
    {
        rcwResult = new Dxgi.DxgiDevice1(pObject);
    }

    internal static unsafe void WrapDxgiDeviceSubObject(
        IDXGIDeviceSubObject* pObject,
        ref Dxgi.DxgiDeviceSubObject rcwResult)
    {
        rcwResult = new Dxgi.DxgiDeviceSubObject(pObject);
    }

    internal static unsafe void WrapDxgiFactory(
        IDXGIFactory* pObject,
        ref Dxgi.DxgiFactory rcwResult)
    {
        rcwResult = new Dxgi.DxgiFactory(pObject);
    }

    internal static unsafe void WrapDxgiFactory1(
        IDXGIFactory1* pObject,
        ref Dxgi.DxgiFactory1 rcwResult)
    {
        rcwResult = new Dxgi.DxgiFactory1(pObject);
    }

    internal static unsafe void WrapDxgiFactory2(
        IDXGIFactory2* pObject,
        ref Dxgi.DxgiFactory2 rcwResult)
    {
        rcwResult = new Dxgi.DxgiFactory2(pObject);
    }

    internal static unsafe void WrapDxgiFactory3(
        IDXGIFactory3* pObject,
        ref Dxgi.DxgiFactory3 rcwResult)
    {
        rcwResult = new Dxgi.DxgiFactory3(pObject);
    }

    internal static unsafe void WrapDxgiFactory4(
        IDXGIFactory4* pObject,
        ref Dxgi.DxgiFactory4 rcwResult)
    {
        rcwResult = new Dxgi.DxgiFactory4(pObject);
    }

    internal static unsafe void WrapDxgiKeyedMutex(
        IDXGIKeyedMutex* pObject,
        ref Dxgi.DxgiKeyedMutex rcwResult)
    {
        rcwResult = new Dxgi.DxgiKeyedMutex(pObject);
    }

    internal static unsafe void WrapDxgiObject(
        IDXGIObject* pObject,
        ref Dxgi.DxgiObject rcwResult)
    {
        rcwResult = new Dxgi.DxgiObject(pObject);
    }

    internal static unsafe void WrapDxgiOutput(
        IDXGIOutput* pObject,
        ref Dxgi.DxgiOutput rcwResult)
    {
        rcwResult = new Dxgi.DxgiOutput(pObject);
    }

    internal static unsafe void WrapDxgiSurface(
        IDXGISurface* pObject,
        ref Dxgi.DxgiSurface rcwResult)
    {
        rcwResult = new Dxgi.DxgiSurface(pObject);
    }

    internal static unsafe void WrapDxgiSwapChain(
        IDXGISwapChain* pObject,
        ref Dxgi.DxgiSwapChain rcwResult)
    {
        rcwResult = new Dxgi.DxgiSwapChain(pObject);
    }

    internal static unsafe void WrapDxgiSwapChain1(
        IDXGISwapChain1* pObject,
        ref Dxgi.DxgiSwapChain1 rcwResult)
    {
        rcwResult = new Dxgi.DxgiSwapChain1(pObject);
    }

    internal static unsafe void WrapWICBitmapCodecInfo(
        IWICBitmapCodecInfo* pObject,
        ref Imaging.WICBitmapCodecInfo rcwResult)
    {
        rcwResult = new Imaging.WICBitmapCodecInfo(pObject);
    }

    internal static unsafe void WrapWICBitmapDecoder(
        IWICBitmapDecoder* pObject,
        ref Imaging.WICBitmapDecoder rcwResult)
    {
        rcwResult = new Imaging.WICBitmapDecoder(pObject);
    }

    internal static unsafe void WrapWICBitmapDecoderInfo(
        IWICBitmapDecoderInfo* pObject,
        ref Imaging.WICBitmapDecoderInfo rcwResult)
    {
        rcwResult = new Imaging.WICBitmapDecoderInfo(pObject);
    }

    internal static unsafe void WrapWICBitmapEncoder(
        IWICBitmapEncoder* pObject,
        ref Imaging.WICBitmapEncoder rcwResult)
    {
        rcwResult = new Imaging.WICBitmapEncoder(pObject);
    }

    internal static unsafe void WrapWICBitmapEncoderInfo(
        IWICBitmapEncoderInfo* pObject,
        ref Imaging.WICBitmapEncoderInfo rcwResult)
    {
        rcwResult = new Imaging.WICBitmapEncoderInfo(pObject);
    }

    internal static unsafe void WrapWICBitmapFrameEncode(
        IWICBitmapFrameEncode* pObject,
        ref Imaging.WICBitmapFrameEncode rcwResult)
    {
        rcwResult = new Imaging.WICBitmapFrameEncode(pObject);
    }

    internal static unsafe void WrapWICFastMetadataEncoder(
        IWICFastMetadataEncoder* pObject,
        ref Imaging.WICFastMetadataEncoder rcwResult)
    {
        rcwResult = new Imaging.WICFastMetadataEncoder(pObject);
    }

    internal static unsafe void WrapWICFormatConverterInfo(
        IWICFormatConverterInfo* pObject,
        ref Imaging.WICFormatConverterInfo rcwResult)
    {
        rcwResult = new Imaging.WICFormatConverterInfo(pObject);
    }

    internal static unsafe void WrapWICComponentFactory(
        IWICComponentFactory* pObject,
        ref Imaging.WICComponentFactory rcwResult)
    {
        rcwResult = new Imaging.WICComponentFactory(pObject);
    }

    internal static unsafe void WrapWICComponentInfo(
        IWICComponentInfo* pObject,
        ref Imaging.WICComponentInfo rcwResult)
    {
        rcwResult = new Imaging.WICComponentInfo(pObject);
    }

    internal static unsafe void WrapWICImagingFactory(
        IWICImagingFactory* pObject,
        ref Imaging.WICImagingFactory rcwResult)
    {
        rcwResult = new Imaging.WICImagingFactory(pObject);
    }

    internal static unsafe void WrapWICMetadataBlockReader(
        IWICMetadataBlockReader* pObject,
        ref Imaging.WICMetadataBlockReader rcwResult)
    {
        rcwResult = new Imaging.WICMetadataBlockReader(pObject);
    }

    internal static unsafe void WrapWICMetadataBlockWriter(
        IWICMetadataBlockWriter* pObject,
        ref Imaging.WICMetadataBlockWriter rcwResult)
    {
        rcwResult = new Imaging.WICMetadataBlockWriter(pObject);
    }

    internal static unsafe void WrapWICMetadataHandlerInfo(
        IWICMetadataHandlerInfo* pObject,
        ref Imaging.WICMetadataHandlerInfo rcwResult)
    {
        rcwResult = new Imaging.WICMetadataHandlerInfo(pObject);
    }

    internal static unsafe void WrapWICMetadataQueryReader(
        IWICMetadataQueryReader* pObject,
        ref Imaging.WICMetadataQueryReader rcwResult)
    {
        rcwResult = new Imaging.WICMetadataQueryReader(pObject);
    }

    internal static unsafe void WrapWICMetadataQueryWriter(
        IWICMetadataQueryWriter* pObject,
        ref Imaging.WICMetadataQueryWriter rcwResult)
    {
        rcwResult = new Imaging.WICMetadataQueryWriter(pObject);
    }

    internal static unsafe void WrapWICMetadataReader(
        IWICMetadataReader* pObject,
        ref Imaging.WICMetadataReader rcwResult)
    {
        rcwResult = new Imaging.WICMetadataReader(pObject);
    }

    internal static unsafe void WrapWICMetadataReaderInfo(
        IWICMetadataReaderInfo* pObject,
        ref Imaging.WICMetadataReaderInfo rcwResult)
    {
        rcwResult = new Imaging.WICMetadataReaderInfo(pObject);
    }

    internal static unsafe void WrapWICMetadataWriter(
        IWICMetadataWriter* pObject,
        ref Imaging.WICMetadataWriter rcwResult)
    {
        rcwResult = new Imaging.WICMetadataWriter(pObject);
    }

    internal static unsafe void WrapWICMetadataWriterInfo(
        IWICMetadataWriterInfo* pObject,
        ref Imaging.WICMetadataWriterInfo rcwResult)
    {
        rcwResult = new Imaging.WICMetadataWriterInfo(pObject);
    }

    internal static unsafe void WrapWICPalette(
        IWICPalette* pObject,
        ref Imaging.WICPalette rcwResult)
    {
        rcwResult = new Imaging.WICPalette(pObject);
    }

    internal static unsafe void WrapWICPixelFormatInfo(
        IWICPixelFormatInfo* pObject,
        ref Imaging.WICPixelFormatInfo rcwResult)
    {
        rcwResult = new Imaging.WICPixelFormatInfo(pObject);
    }

    internal static unsafe void WrapWICPixelFormatInfo2(
        IWICPixelFormatInfo2* pObject,
        ref Imaging.WICPixelFormatInfo2 rcwResult)
    {
        rcwResult = new Imaging.WICPixelFormatInfo2(pObject);
    }
}
