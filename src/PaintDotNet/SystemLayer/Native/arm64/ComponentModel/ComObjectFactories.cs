/*
 * Supplies one sealed ComObjectRefFactory subclass per Direct2D1 interface, each turning a raw
 * IUnknown pointer into a managed object reference. TryCreateWrapper builds one from the pointer
 * alone, while TryCreateProxy builds one around an existing innerRef using the given proxy
 * options. Most factories pass the pointer to a matching static TryCreate…Proxy or
 * TryCreate…Wrapper method on ComObjectRef and return that result unchanged, null included.
 * Factories for interfaces that have a more derived form first call the generic TryCreateProxy2 or
 * TryCreateWrapper2 with the derived type, and fall back to the base-specific helper only when
 * that call returns null. None of the factories hold fields, so their calls share no state and
 * need no particular order.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System;
using System.Diagnostics.CodeAnalysis;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    /// <summary>
    /// Both methods return null for every input, so an IDrawTransform pointer never yields a proxy
    /// or wrapper through this factory.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IDrawTransform_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return null;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps IEffect pointers to the effect-specific helpers on ComObjectRef, with a single call per
    /// method and no derived-interface attempt first. The IProperties factory further down uses the
    /// generic IEffect path instead.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IEffect_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // innerRef and proxyOptions are passed through untouched, so any option handling
                // lives in the helper, and a null result from it is returned to the caller as is.
                proxy = ComObjectRef.TryCreateEffectProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // The wrapper path receives only pUnknown; no innerRef or options take part in
                // building a wrapper.
                objectRef = ComObjectRef.TryCreateEffectWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Single-step factory for IEffectContext. Each method makes exactly one ComObjectRef call, so
    /// its result, including null, is whatever that helper returns for pUnknown.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IEffectContext_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateEffectContextProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateEffectContextWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Like the IDrawTransform factory, both methods return null for every input, so no IEffectImpl
    /// proxy or wrapper is produced here.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IEffectImpl_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            return null;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            return null;
        }
    }

    /// <summary>
    /// Sends IEllipseGeometry pointers straight to the ellipse-geometry helpers. Unlike the
    /// IPathGeometry factory, it tries no derived interface before them.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IEllipseGeometry_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateEllipseGeometryProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateEllipseGeometryWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Makes one call per method to the GDI-interop render-target helpers. The proxy call also
    /// receives innerRef and proxyOptions, while the wrapper call sees only pUnknown.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGdiInteropRenderTarget_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGdiInteropRenderTargetProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGdiInteropRenderTargetWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Calls only the general geometry helpers and never tries the ellipse, rectangle, path or
    /// group ones. The more specific factories in this namespace route those geometry kinds to
    /// their own helpers.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGeometry_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGeometryProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGeometryWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IGeometryGroup pointers to the geometry-group helpers with a single call per method,
    /// and returns their result unchanged.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGeometryGroup_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGeometryGroupProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGeometryGroupWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IGeometryRealization pointers to the realization helpers with a single call per
    /// method. No fallback is attempted when they return null.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGeometryRealization_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGeometryRealizationProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGeometryRealizationWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IGeometrySink pointers to the geometry-sink helpers. Each method makes one call and
    /// returns its result, including null, directly.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGeometrySink_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGeometrySinkProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGeometrySinkWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Has no gradient-brush helper of its own. It tries the two concrete brush interfaces in turn
    /// through the generic calls, and returns null when both attempts come back null.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGradientBrush_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // The linear brush is tried first, and the radial call runs only if this one
                // returned null. For example, if linear gives null and radial gives a proxy, the
                // radial proxy is returned; if both give null, the method returns null.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(ILinearGradientBrush), proxyOptions);
                if ((proxy is null))
                {
                    // Reached only after the linear attempt failed. Its result is returned
                    // whatever it is, since no third option follows.
                    proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IRadialGradientBrush), proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // Mirrors the proxy path: the linear wrapper is tried first, the radial wrapper
                // only on null, and two nulls give a null result.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(ILinearGradientBrush));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IRadialGradientBrush));
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Prefers the derived IGradientStopCollection1 form and uses the base stop-collection helpers
    /// only as a fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGradientStopCollection_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // The derived attempt must come first. If the base helper were called first, any
                // object it accepts would never reach the IGradientStopCollection1 attempt.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IGradientStopCollection1), proxyOptions);
                if ((proxy is null))
                {
                    // Runs only when the IGradientStopCollection1 attempt returned null. Its own
                    // result, null or not, becomes the method's result.
                    proxy = ComObjectRef.TryCreateGradientStopCollectionProxy(innerRef, pUnknown, proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // The same derived-first order as the proxy path: a non-null
                // IGradientStopCollection1 wrapper is returned without consulting the base helper.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IGradientStopCollection1));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreateGradientStopCollectionWrapper(pUnknown);
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Already the derived form, so it calls its own helpers directly and never falls back to the
    /// base stop-collection helpers. A null from them stays null.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IGradientStopCollection1_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateGradientStopCollection1Proxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateGradientStopCollection1Wrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Uses only the HWND render-target helpers and does not try IDeviceContext first, in contrast
    /// to the IRenderTarget factory further down.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IHwndRenderTarget_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateHwndRenderTargetProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateHwndRenderTargetWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IImageBrush pointers to the image-brush helpers, with one call per method and no
    /// fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IImageBrush_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateImageBrushProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateImageBrushWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Prefers the derived IImageSourceFromBitmapSource form and falls back to the plain
    /// image-source helpers.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IImageSource_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // Tried before the base helper so that an object accepted here is built for the
                // derived interface; reversing the order would let the base helper take every
                // object it accepts first.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IImageSourceFromBitmapSource), proxyOptions);
                if ((proxy is null))
                {
                    // Reached only when the derived attempt returned null, so this is the last
                    // chance before the method returns null.
                    proxy = ComObjectRef.TryCreateImageSourceProxy(innerRef, pUnknown, proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // Same order for wrappers: derived first, then the base image-source wrapper
                // helper only on null.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IImageSourceFromBitmapSource));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreateImageSourceWrapper(pUnknown);
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Already the derived image-source form, so it calls its specific helpers directly and tries
    /// nothing else.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IImageSourceFromBitmapSource_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateImageSourceFromBitmapSourceProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateImageSourceFromBitmapSourceWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes ILayer pointers to the layer helpers, with a single call per method and the result
    /// returned unchanged.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_ILayer_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateLayerProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateLayerWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Goes through the linear-brush-specific helpers rather than TryCreateProxy2, which is the
    /// path the IGradientBrush factory uses for the same interface.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_ILinearGradientBrush_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateLinearGradientBrushProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateLinearGradientBrushWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IMesh pointers to the mesh helpers, with one call per method and no fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IMesh_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateMeshProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateMeshWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IMultithread pointers to the multithread helpers. Each method returns whatever its
    /// single helper call yields.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IMultithread_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateMultithreadProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateMultithreadWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IOffsetTransform pointers to the offset-transform helpers, with a single call per
    /// method.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IOffsetTransform_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateOffsetTransformProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateOffsetTransformWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Prefers IPathGeometry1 and falls back to the base path-geometry helpers when the derived
    /// attempt returns null.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IPathGeometry_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // The derived attempt runs first because, once an earlier call succeeds, the null
                // check stops the chain; a base-first order would keep any object the base helper
                // accepts from reaching IPathGeometry1.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IPathGeometry1), proxyOptions);
                if ((proxy is null))
                {
                    // Runs only after the IPathGeometry1 attempt returned null. For example, if
                    // that attempt gives null and this gives a proxy, the base proxy is returned.
                    proxy = ComObjectRef.TryCreatePathGeometryProxy(innerRef, pUnknown, proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // The same derived-first order for wrappers, with the base path-geometry wrapper
                // helper used only on null.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IPathGeometry1));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreatePathGeometryWrapper(pUnknown);
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Already the derived path-geometry form, so it calls its specific helpers directly and does
    /// not fall back to the IPathGeometry helpers.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IPathGeometry1_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreatePathGeometry1Proxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreatePathGeometry1Wrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Tries the generic IEffect path before the property-specific helpers, so the richer effect
    /// form is preferred whenever that attempt returns non-null.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IProperties_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // Tried first; putting the properties helper ahead of it would mean any object
                // that helper accepts never reaches the IEffect attempt.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IEffect), proxyOptions);
                if ((proxy is null))
                {
                    // Reached only when the IEffect attempt returned null, and its result ends the
                    // method.
                    proxy = ComObjectRef.TryCreatePropertiesProxy(innerRef, pUnknown, proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // The wrapper path keeps the same order: IEffect through TryCreateWrapper2 first,
                // then the properties wrapper helper only on null.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IEffect));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreatePropertiesWrapper(pUnknown);
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Goes through the radial-brush-specific helpers; the IGradientBrush factory reaches the same
    /// interface through TryCreateWrapper2 instead.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IRadialGradientBrush_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateRadialGradientBrushProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateRadialGradientBrushWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IRectangleGeometry pointers to the rectangle-geometry helpers, with one call per
    /// method and no fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IRectangleGeometry_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateRectangleGeometryProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateRectangleGeometryWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IRenderInfo pointers to the render-info helpers. Each method returns its single
    /// helper result unchanged.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IRenderInfo_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateRenderInfoProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateRenderInfoWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Prefers IDeviceContext and uses the plain render-target helpers only as a fallback.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IRenderTarget_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                // IDeviceContext is tried first so that, when this returns non-null, the base
                // render-target helper is never called.
                proxy = ComObjectRef.TryCreateProxy2(innerRef, pUnknown, typeof(IDeviceContext), proxyOptions);
                if ((proxy is null))
                {
                    // Runs only when the IDeviceContext attempt returned null. For example, if
                    // that attempt yields null and this yields a proxy, the render-target proxy is
                    // returned.
                    proxy = ComObjectRef.TryCreateRenderTargetProxy(innerRef, pUnknown, proxyOptions);
                }
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                // The same order for wrappers: an IDeviceContext wrapper wins when non-null,
                // otherwise the render-target wrapper helper decides the result.
                objectRef = ComObjectRef.TryCreateWrapper2(pUnknown, typeof(IDeviceContext));
                if ((objectRef is null))
                {
                    objectRef = ComObjectRef.TryCreateRenderTargetWrapper(pUnknown);
                }
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IResource pointers to the resource helpers with a single call per method, trying none
    /// of the more specific Direct2D1 interfaces first.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IResource_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateResourceProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateResourceWrapper(pUnknown);
            }
            return objectRef;
        }
    }

    /// <summary>
    /// Passes IRoundedRectangleGeometry pointers to the rounded-rectangle helpers; a null from
    /// either helper is returned as is.
    /// </summary>
    public sealed class PaintDotNet_Direct2D1_IRoundedRectangleGeometry_Factory : ComObjectRefFactory
    {
        public sealed override unsafe IObjectRefProxy TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
        {
            IObjectRefProxy proxy = null;
            if (proxy is null)
            {
                proxy = ComObjectRef.TryCreateRoundedRectangleGeometryProxy(innerRef, pUnknown, proxyOptions);
            }
            return proxy;
        }

        public sealed override unsafe IObjectRef TryCreateWrapper(IUnknown* pUnknown, Type interfaceType)
        {
            IObjectRef objectRef = null;
            if (objectRef is null)
            {
                objectRef = ComObjectRef.TryCreateRoundedRectangleGeometryWrapper(pUnknown);
            }
            return objectRef;
        }
    }
}
