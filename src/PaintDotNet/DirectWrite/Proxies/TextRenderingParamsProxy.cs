/*
 * Exposes a wrapped ITextRenderingParams through the same interface by forwarding every read-only
 * property getter to InnerRef, the reference held by the ObjectRefProxy base. It keeps no state of
 * its own, so each value is read from the wrapped object at the moment it is asked for.
 */
using PaintDotNet;
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.DirectWrite.Proxies
{
    /// <summary>
    /// Pass-through proxy. Every member of the text rendering parameters forwards to InnerRef
    /// unchanged; TextRenderingParams derives from it to hand out its own parameter objects.
    /// </summary>
    public class TextRenderingParamsProxy
        : ObjectRefProxy<ITextRenderingParams>,
        ITextRenderingParams
    {
        /// <summary>
        /// Passes the wrapped reference and the proxy options straight to the base class, which
        /// owns them; this class adds nothing to construction.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TextRenderingParamsProxy(
            ITextRenderingParams objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(
                objectRef,
                proxyOptions)
        {
        }

        /// <summary>
        /// Each getter makes a fresh call on the wrapped object, so nothing is cached. If the
        /// underlying parameters could change, the proxy reports whatever the wrapped object
        /// returns at that moment.
        /// </summary>
        public float Gamma
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.Gamma;
        }

        public float EnhancedContrast
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.EnhancedContrast;
        }

        public float GrayscaleEnhancedContrast
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.GrayscaleEnhancedContrast;
        }

        public float ClearTypeLevel
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.ClearTypeLevel;
        }

        public PixelGeometry PixelGeometry
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.PixelGeometry;
        }

        public TextRenderingMode RenderingMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.RenderingMode;
        }

        public GridFitMode GridFitMode
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.GridFitMode;
        }
    }
}
