/*
 * Lets any app-model node react to system cursor scale changes by implementing
 * OnCursorScaleChanged. The first EnsureInitialized call subscribes to
 * SystemParameters.CursorScaleChanged, and each raise is broadcast to every AppModelTree element
 * implementing the interface.
 */
using System;
using System.Threading;
using PaintDotNet.AppModel;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Controls
{
    internal interface IOnCursorScaleChanged
    {
        private static int isInitialized = 0;

        internal static void EnsureInitialized()
        {
            // Exchange makes the subscription happen once, even under concurrent calls.
            if (Interlocked.Exchange(ref isInitialized, 1) == 0)
            {
                PaintDotNet.UI.SystemParameters.CursorScaleChanged += OnSystemParametersCursorScaleChanged;
            }
        }

        private static void OnSystemParametersCursorScaleChanged(object? sender, EventArgs e)
        {
            DispatchOnCursorScaleChanged();
        }

        private static void DispatchOnCursorScaleChanged()
        {
            using var _ = Systrace.BeginEvent("DispatchOnCursorScaleChanged");

            AppModelTree.Broadcast(e =>
            {
                (e as IOnCursorScaleChanged)?.OnCursorScaleChanged();
            });
        }

        void OnCursorScaleChanged();
    }
}
