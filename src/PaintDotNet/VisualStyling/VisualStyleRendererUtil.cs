/*
 * Hands out VisualStyleRenderer instances from a shared cache keyed by class name, part and state,
 * so equal elements can reuse a renderer. Also asks the current theme how long the transition
 * between two states of a renderer's part lasts.
 */
using PaintDotNet.Collections;
using PaintDotNet.Interop;

using System;
using System.Windows.Forms.VisualStyles;

using TerraFX.Interop.Windows;

namespace PaintDotNet.VisualStyling
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal static class VisualStyleRendererUtil
    {
        private const int TMT_TRANSITIONDURATIONS = 6000;

        /// <summary>
        /// The class name is wrapped as StringOrdinal for the key and cast back to string when the
        /// factory builds a renderer on a miss.
        /// </summary>
        private static readonly SoftCache<(StringOrdinal className, int part, int state), VisualStyleRenderer> visualStyleRendererCache =
            new ((e) => new VisualStyleRenderer((string)e.className, e.part, e.state));

        public static VisualStyleRenderer GetRenderer(VisualStyleElement element)
        {
            return GetRenderer(element.ClassName, element.Part, element.State);
        }

        public static VisualStyleRenderer GetRenderer(string className, int part, int state)
        {
            return visualStyleRendererCache.Get(((StringOrdinal)className, part, state));
        }

        public static unsafe int GetStateTransitionDurationMs(VisualStyleRenderer renderer, int fromState, int toState)
        {
            uint transitionDurationMs;
            var hr = Windows.GetThemeTransitionDuration((HTHEME)renderer.Handle, renderer.Part, fromState, toState, TMT_TRANSITIONDURATIONS, &transitionDurationMs);
            // KeepAlive keeps the renderer that owns the theme handle reachable until the native
            // call returns. The HRESULT is checked afterwards, so a failure throws and no duration
            // is returned.
            GC.KeepAlive(renderer);
            hr.ThrowOnError("GetThemeTransitionDuration");
            return (int)transitionDurationMs;
        }
    }
}
