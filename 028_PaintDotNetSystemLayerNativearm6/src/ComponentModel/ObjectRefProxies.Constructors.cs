// The constructors of the proxies declared in ObjectRefProxies*.cs, PDN_SystemLayer_Native_arm64_Factory.cs
// and Wic*Proxy.cs: each wraps the native object as its base wrapper does (taking a reference of
// its own), keeps the inner reference it stands for with the options it was made with, and lets
// ComObjectRefProxyHelper take the reference on the inner object those options ask for (released
// again by OnDispose).
using PaintDotNet.ComponentModel;
using PaintDotNet.SystemLayer.Native.arm64.Animation;
using PaintDotNet.SystemLayer.Native.arm64.Direct2D1;
using PaintDotNet.SystemLayer.Native.arm64.Imaging;
using PaintDotNet.SystemLayer.Native.arm64.Dxgi;
using PaintDotNet.SystemLayer.Native.arm64.DirectWrite;
using PaintDotNet.SystemLayer.Native.arm64.Direct3D11;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    partial class UiaTransitionFactoryProxy
    {
        internal unsafe UiaTransitionFactoryProxy(IObjectRef innerRef, IUIAnimationTransitionFactory* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class UiaTransitionLibraryProxy
    {
        internal unsafe UiaTransitionLibraryProxy(IObjectRef innerRef, IUIAnimationTransitionLibrary* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class UiaVariableProxy
    {
        internal unsafe UiaVariableProxy(IObjectRef innerRef, IUIAnimationVariable* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class ComObjectRefProxy
    {
        internal unsafe ComObjectRefProxy(IObjectRef innerRef, IUnknown* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class ObjectRefEnumerableProxy
    {
        internal unsafe ObjectRefEnumerableProxy(IObjectRef innerRef, global::TerraFX.Interop.Windows.IEnumUnknown* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class PropertyBag2Proxy
    {
        internal unsafe PropertyBag2Proxy(IObjectRef innerRef, global::TerraFX.Interop.Windows.IPropertyBag2* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class StringEnumerableProxy
    {
        internal unsafe StringEnumerableProxy(IObjectRef innerRef, global::TerraFX.Interop.Windows.IEnumString* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBitmapBrush1Proxy
    {
        internal unsafe D2DBitmapBrush1Proxy(IObjectRef innerRef, ID2D1BitmapBrush1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBitmapRenderTargetProxy
    {
        internal unsafe D2DBitmapRenderTargetProxy(IObjectRef innerRef, ID2D1BitmapRenderTarget* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBlendTransformProxy
    {
        internal unsafe D2DBlendTransformProxy(IObjectRef innerRef, ID2D1BlendTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBorderTransformProxy
    {
        internal unsafe D2DBorderTransformProxy(IObjectRef innerRef, ID2D1BorderTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBoundsAdjustmentTransformProxy
    {
        internal unsafe D2DBoundsAdjustmentTransformProxy(IObjectRef innerRef, ID2D1BoundsAdjustmentTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DBrushProxy
    {
        internal unsafe D2DBrushProxy(IObjectRef innerRef, ID2D1Brush* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DColorContextProxy
    {
        internal unsafe D2DColorContextProxy(IObjectRef innerRef, ID2D1ColorContext* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DCommandListProxy
    {
        internal unsafe D2DCommandListProxy(IObjectRef innerRef, ID2D1CommandList* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DConcreteTransformProxy
    {
        internal unsafe D2DConcreteTransformProxy(IObjectRef innerRef, ID2D1ConcreteTransform* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DDCRenderTargetProxy
    {
        internal unsafe D2DDCRenderTargetProxy(IObjectRef innerRef, ID2D1DCRenderTarget* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DDeviceProxy
    {
        internal unsafe D2DDeviceProxy(IObjectRef innerRef, ID2D1Device* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DDevice1Proxy
    {
        internal unsafe D2DDevice1Proxy(IObjectRef innerRef, ID2D1Device1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DDevice2Proxy
    {
        internal unsafe D2DDevice2Proxy(IObjectRef innerRef, ID2D1Device2* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class D2DDeviceBitmap1Proxy
    {
        internal unsafe D2DDeviceBitmap1Proxy(IObjectRef innerRef, ID2D1Bitmap1* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class AnimationInterpolatorProxy
    {
        internal unsafe AnimationInterpolatorProxy(IObjectRef innerRef, IUIAnimationInterpolator* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class AnimationManagerProxy
    {
        internal unsafe AnimationManagerProxy(IObjectRef innerRef, IUIAnimationManager* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class AnimationStoryboardProxy
    {
        internal unsafe AnimationStoryboardProxy(IObjectRef innerRef, IUIAnimationStoryboard* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class AnimationTimerProxy
    {
        internal unsafe AnimationTimerProxy(IObjectRef innerRef, IUIAnimationTimer* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class AnimationTransitionProxy
    {
        internal unsafe AnimationTransitionProxy(IObjectRef innerRef, IUIAnimationTransition* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicBitmapFrameDecodeProxy
    {
        internal unsafe WicBitmapFrameDecodeProxy(IObjectRef innerRef, IWICBitmapFrameDecode* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicBitmapFrameEncodeProxy
    {
        internal unsafe WicBitmapFrameEncodeProxy(IObjectRef innerRef, IWICBitmapFrameEncode* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicColorContextProxy
    {
        internal unsafe WicColorContextProxy(IObjectRef innerRef, IWICColorContext* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicComponentFactoryProxy
    {
        internal unsafe WicComponentFactoryProxy(IObjectRef innerRef, IWICComponentFactory* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicComponentInfoProxy
    {
        internal unsafe WicComponentInfoProxy(IObjectRef innerRef, IWICComponentInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicFastMetadataEncoderProxy
    {
        internal unsafe WicFastMetadataEncoderProxy(IObjectRef innerRef, IWICFastMetadataEncoder* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicFormatConverterInfoProxy
    {
        internal unsafe WicFormatConverterInfoProxy(IObjectRef innerRef, IWICFormatConverterInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicImagingFactoryProxy
    {
        internal unsafe WicImagingFactoryProxy(IObjectRef innerRef, IWICImagingFactory* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataBlockReaderProxy
    {
        internal unsafe WicMetadataBlockReaderProxy(IObjectRef innerRef, IWICMetadataBlockReader* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataBlockWriterProxy
    {
        internal unsafe WicMetadataBlockWriterProxy(IObjectRef innerRef, IWICMetadataBlockWriter* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataHandlerInfoProxy
    {
        internal unsafe WicMetadataHandlerInfoProxy(IObjectRef innerRef, IWICMetadataHandlerInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataQueryReaderProxy
    {
        internal unsafe WicMetadataQueryReaderProxy(IObjectRef innerRef, IWICMetadataQueryReader* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataQueryWriterProxy
    {
        internal unsafe WicMetadataQueryWriterProxy(IObjectRef innerRef, IWICMetadataQueryWriter* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataReaderInfoProxy
    {
        internal unsafe WicMetadataReaderInfoProxy(IObjectRef innerRef, IWICMetadataReaderInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataReaderProxy
    {
        internal unsafe WicMetadataReaderProxy(IObjectRef innerRef, IWICMetadataReader* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataWriterInfoProxy
    {
        internal unsafe WicMetadataWriterInfoProxy(IObjectRef innerRef, IWICMetadataWriterInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicMetadataWriterProxy
    {
        internal unsafe WicMetadataWriterProxy(IObjectRef innerRef, IWICMetadataWriter* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicPaletteProxy
    {
        internal unsafe WicPaletteProxy(IObjectRef innerRef, IWICPalette* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicPixelFormatInfo2Proxy
    {
        internal unsafe WicPixelFormatInfo2Proxy(IObjectRef innerRef, IWICPixelFormatInfo2* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }

    partial class WicPixelFormatInfoProxy
    {
        internal unsafe WicPixelFormatInfoProxy(IObjectRef innerRef, IWICPixelFormatInfo* pObject, ObjectRefProxyOptions proxyOptions)
            : base(pObject)
        {
            m_innerRef = innerRef;
            m_proxyOptions = proxyOptions;
            ComObjectRefProxyHelper.Initialize(this, innerRef, proxyOptions);
        }
    }
}
