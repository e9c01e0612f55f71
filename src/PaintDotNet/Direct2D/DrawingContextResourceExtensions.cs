/*
 * Extension methods route each resource request through one untyped lookup on the drawing context,
 * passing the wanted interface as a Type and casting the result back. The generic pair does the
 * work, and each typed overload forwards to it with a fixed interface. The throwing and Safe forms
 * differ only in how they treat a null source.
 */
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.DirectWrite;
using PaintDotNet.ObjectModel;

namespace PaintDotNet.Direct2D
{
    /// <summary>
    /// Typed look-ups in a drawing context's resource cache: each returns the resource cached for
    /// the source, or creates it from the source (and caches it where the context supports
    /// caching). The Safe forms answer null for a null source without touching the cache. The
    /// casts throw when the cache holds an object of another type for the source.
    /// </summary>
    public static class DrawingContextResourceExtensions
    {
        public static TResource GetCachedOrCreateResource<TResource>(this IDrawingContext dc, IResourceSource resourceSource)
            where TResource : class, IObjectRef
        {
            // A null source throws ArgumentNullException here, before the context is called.
            ArgumentNullException.ThrowIfNull(resourceSource);
            // The interface goes in as a Type object because the context's lookup is not generic.
            // The cast then gives callers the static type back.
            return (TResource)dc.GetCachedOrCreateResource(resourceSource, typeof(TResource));
        }

        /// <summary>
        /// The result is nullable only for the null-source case. A non-null source behaves exactly
        /// as in the throwing form.
        /// </summary>
        public static TResource? SafeGetCachedOrCreateResource<TResource>(this IDrawingContext dc, IResourceSource? resourceSource)
            where TResource : class, IObjectRef
        {
            return resourceSource is null
                ? null
                : (TResource)dc.GetCachedOrCreateResource(resourceSource, typeof(TResource));
        }

        /// <summary>
        /// Each overload fixes TResource, so callers pass no type argument. Overload resolution
        /// picks the overload from the source's static interface type.
        /// </summary>
        public static IBrush GetCachedOrCreateResource(this IDrawingContext dc, IBrushSource brush) =>
            dc.GetCachedOrCreateResource<IBrush>(brush);

        public static IBrush? SafeGetCachedOrCreateResource(this IDrawingContext dc, IBrushSource? brush) =>
            dc.SafeGetCachedOrCreateResource<IBrush>(brush);

        public static IStrokeStyle GetCachedOrCreateResource(this IDrawingContext dc, IStrokeStyleSource strokeStyle) =>
            dc.GetCachedOrCreateResource<IStrokeStyle>(strokeStyle);

        public static IStrokeStyle? SafeGetCachedOrCreateResource(this IDrawingContext dc, IStrokeStyleSource? strokeStyle) =>
            dc.SafeGetCachedOrCreateResource<IStrokeStyle>(strokeStyle);

        public static IGeometry GetCachedOrCreateResource(this IDrawingContext dc, IGeometrySource geometry) =>
            dc.GetCachedOrCreateResource<IGeometry>(geometry);

        public static IGeometry? SafeGetCachedOrCreateResource(this IDrawingContext dc, IGeometrySource? geometry) =>
            dc.SafeGetCachedOrCreateResource<IGeometry>(geometry);

        public static ILayer GetCachedOrCreateResource(this IDrawingContext dc, ILayerSource layer) =>
            dc.GetCachedOrCreateResource<ILayer>(layer);

        public static ILayer? SafeGetCachedOrCreateResource(this IDrawingContext dc, ILayerSource? layer) =>
            dc.SafeGetCachedOrCreateResource<ILayer>(layer);

        /// <summary>
        /// Device bitmaps, geometry realizations and text layouts have only the throwing form. For
        /// a nullable source, call the generic Safe method with an explicit type argument.
        /// </summary>
        public static IDeviceBitmap GetCachedOrCreateResource(this IDrawingContext dc, IDeviceBitmapSource bitmap) =>
            dc.GetCachedOrCreateResource<IDeviceBitmap>(bitmap);

        public static IGeometryRealization GetCachedOrCreateResource(this IDrawingContext dc, IGeometryRealizationSource geometryRealization) =>
            dc.GetCachedOrCreateResource<IGeometryRealization>(geometryRealization);

        /// <summary>
        /// A null text layout source throws ArgumentNullException through the generic method.
        /// </summary>
        public static ITextLayout GetCachedOrCreateResource(this IDrawingContext dc, ITextLayoutSource textLayout) =>
            dc.GetCachedOrCreateResource<ITextLayout>(textLayout);
    }
}
