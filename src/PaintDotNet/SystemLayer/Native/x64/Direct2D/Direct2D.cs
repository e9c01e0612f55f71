/*
 * Wraps Direct2D COM interfaces in managed classes that implement the PaintDotNet.Direct2D
 * interfaces. The class tree follows the native interface tree, for example D2DDevice2 →
 * D2DDevice1 → D2DDevice, and each level keeps its own typed native pointer field. Every wrapper
 * class descends from D2DObject, which hands its IUnknown pointer to ComObjectRef. The factory and
 * the render target have Get…Resource helpers that turn a managed interface back into a native
 * pointer. They check the out-pointer, map a null resource to a null pointer with S_OK, unwrap
 * through GetInnermostRef, and accept the object only if it is an instance of the matching D2D
 * wrapper class; otherwise they return E_FAIL.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.Imaging;
using PaintDotNet.ObjectModel;
using PaintDotNet.SystemLayer.Native.x64;
using PaintDotNet.SystemLayer.Native.x64.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.x64.Direct2D
{
    /// <summary>
    /// HRESULT codes returned by the Get…Resource helpers below; zero means success, and a negative
    /// value (high bit set) means failure.
    /// </summary>
    internal static class D2DHResults
    {
        internal const int S_OK = 0;
        /// <summary>
        /// The unchecked cast is needed because 0x80004003 is larger than int.MaxValue; it
        /// reinterprets the bits as a negative int. This is E_POINTER, returned when the caller
        /// passes a null out-pointer.
        /// </summary>
        internal const int E_POINTER = unchecked((int)0x80004003);
        /// <summary>
        /// E_FAIL, returned when a managed object is not backed by the expected D2D wrapper class.
        /// </summary>
        internal const int E_FAIL = unchecked((int)0x80004005);
    }

    /// <summary>
    /// Root of the wrapper hierarchy; resources, the factory and the geometry and tessellation
    /// sinks all derive from it.
    /// </summary>
    internal class D2DObject
        : ComObjectRef
        , IDirect2DObject
    {
        /// <summary>
        /// Hands the raw IUnknown pointer to ComObjectRef; subclasses pass their more specific
        /// interface pointer through this constructor.
        /// </summary>
        internal unsafe D2DObject(IUnknown* pD2DObject) : base(pD2DObject)
        {
        }
    }

    /// <summary>
    /// Base for wrappers of ID2D1Resource objects; it keeps the native resource pointer together
    /// with an IDirect2DFactory reference.
    /// </summary>
    internal class D2DResource
        : D2DObject
        , IDirect2DResource
    {
        private unsafe ID2D1Resource* m_pResource;
        private IDirect2DFactory m_factory;

        /// <summary>
        /// Drops the managed factory reference; it runs only on the disposing path of Dispose
        /// below.
        /// </summary>
        private unsafe void FreeNativeResources()
        {
            this.m_factory = null;
        }

        /// <summary>
        /// With disposing true, managed cleanup runs first and base.Dispose runs in finally, so the
        /// base is still reached if FreeNativeResources throws. On the finalizer path (false),
        /// managed fields are not touched, since they may already be finalized, and only the base
        /// runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.FreeNativeResources();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// Factory wrapper whose helpers convert managed geometry and stroke-style objects into native
    /// pointers.
    /// </summary>
    internal class D2DFactory
        : D2DObject
        , IDirect2DFactory
    {
        private unsafe ID2D1Factory* m_pFactory;

        /// <summary>
        /// Resolves a managed IGeometry to its ID2D1Geometry pointer by writing through pNative; it
        /// reports failure as an HRESULT instead of throwing.
        /// </summary>
        internal unsafe int GetGeometryResource(IGeometry resource, ID2D1Geometry** pNative)
        {
            if (pNative == (ID2D1Geometry**)null)
            {
                return D2DHResults.E_POINTER;
            }

            // A null resource is not an error: the out slot gets a null pointer (8 bytes on this
            // x64 target) and S_OK is returned, so optional arguments pass through.
            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            // The result of GetInnermostRef is cast back to the same interface, and the type test
            // runs on that object, not on the argument itself.
            IGeometry resource2 = (IGeometry)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            // IsAssignableFrom also accepts subclasses, so D2DPathGeometry, D2DRectangleGeometry,
            // D2DTransformedGeometry and the other geometry wrappers here all pass.
            if (typeof(D2DGeometry).IsAssignableFrom(resource2Type))
            {
                return ((D2DGeometry)(resource2)).GetResource(pNative);
            }
            else
            {
                // Any other IGeometry implementation gets E_FAIL, and *pNative is left unwritten
                // in this case.
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Same contract for stroke styles; D2DStrokeStyle1 passes the check because it derives
        /// from D2DStrokeStyle.
        /// </summary>
        internal unsafe int GetStrokeStyleResource(IStrokeStyle resource, ID2D1StrokeStyle** pNative)
        {
            if (pNative == (ID2D1StrokeStyle**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IStrokeStyle resource2 = (IStrokeStyle)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DStrokeStyle).IsAssignableFrom(resource2Type))
            {
                return ((D2DStrokeStyle)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }
    }

    /// <summary>
    /// Intermediate base for brushes, bitmaps, layers, meshes and gradient stop collections;
    /// geometries, stroke styles, realizations and devices derive from D2DResource directly.
    /// </summary>
    internal class D2DDeviceResource
        : D2DResource
        , IDeviceResource
    {
        /// <summary>
        /// Passes the pointer up to D2DResource unchanged.
        /// </summary>
        internal unsafe D2DDeviceResource(ID2D1Resource* pDeviceResource) : base((ID2D1Resource*)pDeviceResource)
        {
        }
    }

    /// <summary>
    /// Shared base for the DC, HWND, bitmap and device-context render targets. It adds a
    /// ResourceCache and protected helpers that unwrap drawing arguments into native pointers.
    /// </summary>
    internal class D2DRenderTarget
        : D2DResource
        , IRenderTarget
    {
        private unsafe ID2D1RenderTarget* m_pRenderTarget;
        /// <summary>
        /// Backs GetCachedOrCreateResource and TryGetCachedResource, and is released in
        /// FreeNativeResources.
        /// </summary>
        private ResourceCache m_resourceCache;

        /// <summary>
        /// Frees only the cache. When base.Dispose runs afterwards, D2DResource.Dispose calls its
        /// own private FreeNativeResources; this method does not override that one.
        /// </summary>
        private unsafe void FreeNativeResources()
        {
            DisposableUtil.Free(ref this.m_resourceCache);
        }

        /// <summary>
        /// U1 marshals the bool as a single byte; only NearestNeighbor and Linear return true, and
        /// any other value returns false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInterpolationModeSupported(BitmapInterpolationMode mode)
        {
            switch (mode)
            {
                case BitmapInterpolationMode.NearestNeighbor:
                case BitmapInterpolationMode.Linear:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Always true, in line with the ResourceCache this class owns.
        /// </summary>
        public bool SupportsResourceCaching
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Delegates to the cache, keyed by both the resource source and the requested interface
        /// type.
        /// </summary>
        public IObjectRef GetCachedOrCreateResource(IResourceSource resourceSource, Type interfaceType)
        {
            return m_resourceCache.GetCachedOrCreateResource(resourceSource, interfaceType);
        }

        /// <summary>
        /// Plain delegation; whether an entry is created or only looked up is decided inside
        /// ResourceCache.
        /// </summary>
        public IObjectRef TryGetCachedResource(IResourceSource resourceSource, Type interfaceType)
        {
            return m_resourceCache.TryGetCachedResource(resourceSource, interfaceType);
        }

        /// <summary>
        /// Order matters here: the cache is freed first, then D2DResource.Dispose clears the
        /// factory reference, and then ComObjectRef's Dispose runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.FreeNativeResources();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Follows the factory helpers' contract: E_POINTER for a null out-pointer, a null pointer
        /// with S_OK for a null resource, and E_FAIL when the innermost object is not a
        /// D2DDeviceBitmap.
        /// </summary>
        protected unsafe int GetDeviceBitmapResource(IDeviceBitmap resource, ID2D1Bitmap** pNative)
        {
            if (pNative == (ID2D1Bitmap**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IDeviceBitmap resource2 = (IDeviceBitmap)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DDeviceBitmap).IsAssignableFrom(resource2Type))
            {
                return ((D2DDeviceBitmap)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// D2DSolidColorBrush, D2DBitmapBrush, D2DLinearGradientBrush and D2DRadialGradientBrush
        /// all pass the D2DBrush check because they derive from it.
        /// </summary>
        protected unsafe int GetBrushResource(IBrush resource, ID2D1Brush** pNative)
        {
            if (pNative == (ID2D1Brush**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IBrush resource2 = (IBrush)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DBrush).IsAssignableFrom(resource2Type))
            {
                return ((D2DBrush)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Same logic as D2DFactory.GetGeometryResource, made available at protected level inside
        /// the render target hierarchy.
        /// </summary>
        protected unsafe int GetGeometryResource(IGeometry resource, ID2D1Geometry** pNative)
        {
            if (pNative == (ID2D1Geometry**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IGeometry resource2 = (IGeometry)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DGeometry).IsAssignableFrom(resource2Type))
            {
                return ((D2DGeometry)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Mirrors D2DFactory.GetStrokeStyleResource for render target subclasses.
        /// </summary>
        protected unsafe int GetStrokeStyleResource(IStrokeStyle resource, ID2D1StrokeStyle** pNative)
        {
            if (pNative == (ID2D1StrokeStyle**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IStrokeStyle resource2 = (IStrokeStyle)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DStrokeStyle).IsAssignableFrom(resource2Type))
            {
                return ((D2DStrokeStyle)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Realizations derive from D2DResource rather than D2DDeviceResource, but they are
        /// unwrapped the same way.
        /// </summary>
        protected unsafe int GetGeometryRealizationResource(IGeometryRealization resource, ID2D1GeometryRealization** pNative)
        {
            if (pNative == (ID2D1GeometryRealization**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IGeometryRealization resource2 = (IGeometryRealization)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DGeometryRealization).IsAssignableFrom(resource2Type))
            {
                return ((D2DGeometryRealization)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// A D2DGradientStopCollection is accepted; any other implementation gets E_FAIL.
        /// </summary>
        protected unsafe int GetGradientStopCollectionResource(IGradientStopCollection resource, ID2D1GradientStopCollection** pNative)
        {
            if (pNative == (ID2D1GradientStopCollection**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IGradientStopCollection resource2 = (IGradientStopCollection)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DGradientStopCollection).IsAssignableFrom(resource2Type))
            {
                return ((D2DGradientStopCollection)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Meshes have no wrapper subclasses in this hierarchy, so the check in practice matches
        /// D2DMesh itself.
        /// </summary>
        protected unsafe int GetMeshResource(IMesh resource, ID2D1Mesh** pNative)
        {
            if (pNative == (ID2D1Mesh**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            IMesh resource2 = (IMesh)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DMesh).IsAssignableFrom(resource2Type))
            {
                return ((D2DMesh)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }

        /// <summary>
        /// Layer unwrapping; the same null and type rules apply.
        /// </summary>
        protected unsafe int GetLayerResource(ILayer resource, ID2D1Layer** pNative)
        {
            if (pNative == (ID2D1Layer**)null)
            {
                return D2DHResults.E_POINTER;
            }

            if (resource == null)
            {
                *(long*)(pNative) = 0;
                return D2DHResults.S_OK;
            }

            ILayer resource2 = (ILayer)resource.GetInnermostRef();
            Type resource2Type = resource2.GetType();
            if (typeof(D2DLayer).IsAssignableFrom(resource2Type))
            {
                return ((D2DLayer)(resource2)).GetResource(pNative);
            }
            else
            {
                return D2DHResults.E_FAIL;
            }
        }
    }


    /// <summary>
    /// Holds a static native module handle.
    /// </summary>
    public static class D2D
    {
        /// <summary>
        /// Starts as null until something assigns it.
        /// </summary>
        private static unsafe HINSTANCE__* s_hD2d1DLL = null;
    }

    /// <summary>
    /// Bitmap brush wrapper; it keeps its own typed pointer next to the brush and resource pointers
    /// of its base classes.
    /// </summary>
    internal class D2DBitmapBrush
        : D2DBrush
        , IBitmapBrush
    {
        private unsafe ID2D1BitmapBrush* m_pBitmapBrush;
    }

    /// <summary>
    /// Common base that the brush check in GetBrushResource tests against.
    /// </summary>
    internal class D2DBrush
        : D2DDeviceResource
        , IBrush
    {
        private unsafe ID2D1Brush* m_pBrush;
    }

    /// <summary>
    /// Render target variant holding an ID2D1DCRenderTarget pointer.
    /// </summary>
    internal class D2DDCRenderTarget
        : D2DRenderTarget
        , IDCRenderTarget
    {
        private unsafe ID2D1DCRenderTarget* m_pDCRenderTarget;
    }

    /// <summary>
    /// Device wrappers form the chain D2DDevice → D2DDevice1 → D2DDevice2, and each level adds a
    /// pointer typed for its interface version.
    /// </summary>
    internal class D2DDevice
        : D2DResource
        , IDevice
    {
        private unsafe ID2D1Device* m_pDevice;
    }

    internal class D2DDevice1
        : D2DDevice
        , IDevice1
    {
        private unsafe ID2D1Device1* m_pDevice1;
    }

    internal class D2DDevice2
        : D2DDevice1
        , IDevice2
    {
        private unsafe ID2D1Device2* m_pDevice2;
    }

    /// <summary>
    /// The only type that GetDeviceBitmapResource accepts.
    /// </summary>
    internal class D2DDeviceBitmap
        : D2DDeviceResource
        , IDeviceBitmap
    {
        private unsafe ID2D1Bitmap* m_pDeviceBitmap;
    }

    /// <summary>
    /// Bitmap render target that also keeps a managed IDeviceBitmap reference.
    /// </summary>
    internal class D2DDeviceBitmapRenderTarget
        : D2DRenderTarget
        , IDeviceBitmapRenderTarget
    {
        private unsafe ID2D1BitmapRenderTarget* m_pBitmapRenderTarget;
        private IDeviceBitmap m_bitmap;
    }

    /// <summary>
    /// Device context wrapper; it is a render target, so it inherits the resource cache and the
    /// unwrapping helpers.
    /// </summary>
    internal class D2DDeviceContext
        : D2DRenderTarget
        , IDeviceContext
    {
        private unsafe ID2D1DeviceContext* m_pDeviceContext;
        /// <summary>
        /// Managed IDevice reference held next to the native device context pointer.
        /// </summary>
        private IDevice m_device;
    }

    /// <summary>
    /// Versioned chain D2DDeviceContext → D2DDeviceContext1 → D2DDeviceContext2, one typed pointer
    /// per level.
    /// </summary>
    internal class D2DDeviceContext1
        : D2DDeviceContext
        , IDeviceContext1
    {
        private unsafe ID2D1DeviceContext1* m_pDeviceContext1;
    }

    internal class D2DDeviceContext2
        : D2DDeviceContext1
        , IDeviceContext2
    {
        private unsafe ID2D1DeviceContext2* m_pDeviceContext2;
    }

    /// <summary>
    /// State block wrappers, with D2DDrawingStateBlock1 extending the base version.
    /// </summary>
    internal class D2DDrawingStateBlock
        : D2DResource
        , IDrawingStateBlock
    {
        private unsafe ID2D1DrawingStateBlock* m_pDrawingStateBlock;
    }

    internal class D2DDrawingStateBlock1
        : D2DDrawingStateBlock
        , IDrawingStateBlock1
    {
        private unsafe ID2D1DrawingStateBlock1* m_pDrawingStateBlock1;
    }

    /// <summary>
    /// Geometry subtype; it passes the D2DGeometry check through inheritance.
    /// </summary>
    internal class D2DEllipseGeometry
        : D2DGeometry
        , IEllipseGeometry
    {
        private unsafe ID2D1EllipseGeometry* m_pEllipseGeometry;
    }

    /// <summary>
    /// Inherits the factory's unwrapping helpers and adds an ID2D1Factory1 pointer.
    /// </summary>
    internal class D2DFactory1
        : D2DFactory
        , IDirect2DFactory1
    {
        private unsafe ID2D1Factory1* m_pFactory1;
    }

    /// <summary>
    /// Common base that both geometry helpers test against.
    /// </summary>
    internal class D2DGeometry
        : D2DResource
        , IGeometry
    {
        private unsafe ID2D1Geometry* m_pGeometry;
    }

    internal class D2DGeometryGroup
        : D2DGeometry
        , IGeometryGroup
    {
        private unsafe ID2D1GeometryGroup* m_pGeometryGroup;
    }

    /// <summary>
    /// The only type that GetGeometryRealizationResource accepts.
    /// </summary>
    internal class D2DGeometryRealization
        : D2DResource
        , IGeometryRealization
    {
        private unsafe ID2D1GeometryRealization* m_pGeometryRealization;
    }

    /// <summary>
    /// Derives from D2DSimplifiedGeometrySink. Like D2DTessellationSink, that class is a plain
    /// D2DObject, not a resource, so neither gets D2DResource's factory field or its Dispose
    /// override.
    /// </summary>
    internal class D2DGeometrySink
        : D2DSimplifiedGeometrySink
        , IGeometrySink
    {
        private unsafe ID2D1GeometrySink* m_pGeometrySink;
    }

    /// <summary>
    /// Gradient stop collection that keeps both the native pointer and a managed list of the stops.
    /// </summary>
    internal class D2DGradientStopCollection
        : D2DDeviceResource
        , IGradientStopCollection
    {
        private unsafe ID2D1GradientStopCollection* m_pGradientStopCollection;
        /// <summary>
        /// Managed copy of the stops as GradientStopFloat values, read-only through this interface.
        /// </summary>
        private IReadOnlyList<GradientStopFloat> m_gradientStops;
    }

    internal class D2DHwndRenderTarget
        : D2DRenderTarget
        , IHwndRenderTarget
    {
        private unsafe ID2D1HwndRenderTarget* m_pHwndRenderTarget;
    }

    /// <summary>
    /// The only type that GetLayerResource accepts.
    /// </summary>
    internal class D2DLayer
        : D2DDeviceResource
        , ILayer
    {
        private unsafe ID2D1Layer* m_pLayer;
    }

    internal class D2DLinearGradientBrush
        : D2DBrush
        , ILinearGradientBrush
    {
        private unsafe ID2D1LinearGradientBrush* m_pLinearGradientBrush;
    }

    internal class D2DMesh
        : D2DDeviceResource
        , IMesh
    {
        private unsafe ID2D1Mesh* m_pMesh;
    }

    /// <summary>
    /// Path geometry chain D2DPathGeometry → D2DPathGeometry1; both pass the geometry check.
    /// </summary>
    internal class D2DPathGeometry
        : D2DGeometry
        , IPathGeometry
    {
        private unsafe ID2D1PathGeometry* m_pPathGeometry;
    }

    internal class D2DPathGeometry1
        : D2DPathGeometry
        , IPathGeometry1
    {
        private unsafe ID2D1PathGeometry1* m_pPathGeometry1;
    }

    internal class D2DRadialGradientBrush
        : D2DBrush
        , IRadialGradientBrush
    {
        private unsafe ID2D1RadialGradientBrush* m_pRadialGradientBrush;
    }

    internal class D2DRectangleGeometry
        : D2DGeometry
        , IRectangleGeometry
    {
        private unsafe ID2D1RectangleGeometry* m_pRectangleGeometry;
    }

    internal class D2DRoundedRectangleGeometry
        : D2DGeometry
        , IRoundedRectangleGeometry
    {
        private unsafe ID2D1RoundedRectangleGeometry* m_pRoundedRectangleGeometry;
    }

    internal class D2DSimplifiedGeometrySink
        : D2DObject
        , ISimplifiedGeometrySink
    {
        private unsafe ID2D1SimplifiedGeometrySink* m_pSimplifiedGeometrySink;
    }

    internal class D2DSolidColorBrush
        : D2DBrush
        , ISolidColorBrush
    {
        private unsafe ID2D1SolidColorBrush* m_pSolidColorBrush;
    }

    /// <summary>
    /// Stroke style wrapper that keeps its dash pattern as a managed list next to the native
    /// pointer.
    /// </summary>
    internal class D2DStrokeStyle
        : D2DResource
        , IStrokeStyle
    {
        private unsafe ID2D1StrokeStyle* m_pStrokeStyle;
        /// <summary>
        /// Dash lengths as floats, exposed only read-only.
        /// </summary>
        private IReadOnlyList<float> m_dashes;
    }

    /// <summary>
    /// Passes the D2DStrokeStyle check in both stroke-style helpers through inheritance.
    /// </summary>
    internal class D2DStrokeStyle1
        : D2DStrokeStyle
        , IStrokeStyle1
    {
        private unsafe ID2D1StrokeStyle1* m_pStrokeStyle1;
    }

    internal class D2DTessellationSink
        : D2DObject
        , ITessellationSink
    {
        private unsafe ID2D1TessellationSink* m_pTessellationSink;
    }

    /// <summary>
    /// Geometry subtype holding an ID2D1TransformedGeometry pointer; it is unwrapped through the
    /// D2DGeometry check.
    /// </summary>
    internal class D2DTransformedGeometry
        : D2DGeometry
        , ITransformedGeometry
    {
        private unsafe ID2D1TransformedGeometry* m_pTransformedGeometry;
    }
}
