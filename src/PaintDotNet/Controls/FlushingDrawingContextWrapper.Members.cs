using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D;
using PaintDotNet.ObjectModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The members whose form the drawing context and the resource cache have now: the layer is
    /// pushed before its parameters, gradient stops come as a read-only list, and the cache is
    /// asked through resource providers; and the flush that FlushIfEnabled calls. Each goes
    /// through to the inner target as the others do; the push goes through the older form, which
    /// flushes after it.
    /// </summary>
    internal sealed partial class FlushingDrawingContextWrapper
    {
        /// <summary>
        /// Flushes the inner target, dropping the tags it reports.
        /// </summary>
        public void Flush()
        {
            this.innerRefT.Flush(out _, out _);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void PushLayer(ILayer layer, LayerParameters layerParameters)
        {
            PushLayer(layerParameters, layer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IGradientStopCollection CreateGradientStopCollection(
            IReadOnlyList<GradientStopFloat> gradientStops,
            int startIndex,
            int length,
            Gamma? colorInterpolationGamma,
            ExtendMode? extendMode)
        {
            return this.innerRefT.CreateGradientStopCollection(
                gradientStops,
                startIndex,
                length,
                colorInterpolationGamma,
                extendMode);
        }

        /// <summary>
        /// The inner target's cache: resources are cached against that target, not this wrapper.
        /// </summary>
        private IResourceCache InnerResourceCache => (IResourceCache)this.innerRefT;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef CreateResource(IResourceProvider resourceProvider)
        {
            return this.InnerResourceCache.CreateResource(resourceProvider);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef GetCachedOrCreateResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return this.InnerResourceCache.GetCachedOrCreateResource(resourceProvider, interfaceType);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IObjectRef? TryGetCachedResource(IResourceProvider resourceProvider, Type interfaceType)
        {
            return this.InnerResourceCache.TryGetCachedResource(resourceProvider, interfaceType);
        }
    }
}
