/*
 * Hands out VisualStyleRenderer instances from a shared SoftCache keyed by class name, part and
 * state, so repeated requests for the same element can reuse a renderer rather than construct one
 * each time. It also asks the theme for the transition duration between two states of a renderer's
 * part.
 */
using PaintDotNet.Collections;
using PaintDotNet.Interop;
using System;
using System.Windows.Forms.VisualStyles;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    internal static class VisualStyleRendererUtil
    {
        public static VisualStyleRenderer GetRenderer(VisualStyleElement element)
        {
            return GetRenderer(element.ClassName, element.Part, element.State);
        }

        public static VisualStyleRenderer GetRenderer(string className, int part, int state)
        {
            // Both overloads end here, so an element and its three separate values map to the same
            // cache entry.
            return visualStyleRendererCache.Get(((StringOrdinal)className, part, state));
        }

        public static unsafe int GetStateTransitionDurationMs(VisualStyleRenderer renderer, int fromState, int toState)
        {
            uint millisTransitionTime;

            HRESULT hr = TerraFX.Interop.Windows.Windows.GetThemeTransitionDuration(
                (HTHEME)renderer.Handle,
                renderer.Part,
                fromState,
                toState,
                6000,
                &millisTransitionTime);

            // Keeps the renderer reachable until the native call returns, so it cannot be
            // collected while the handle taken from it is in use.
            GC.KeepAlive(renderer);
            // A failing HRESULT becomes an exception; only on success is the duration returned,
            // narrowed from uint to int.
            hr.ThrowOnError(nameof(TerraFX.Interop.Windows.Windows.GetThemeTransitionDuration));
            return (int)millisTransitionTime;
        }

        /// <summary>
        /// The factory runs on a cache miss and turns the key's StringOrdinal back into a string
        /// for the renderer constructor.
        /// </summary>
        private static readonly SoftCache<(StringOrdinal, int, int), VisualStyleRenderer> visualStyleRendererCache =
            new SoftCache<(StringOrdinal, int, int), VisualStyleRenderer>(
                key => new VisualStyleRenderer((string)key.Item1, key.Item2, key.Item3));
    }
}
