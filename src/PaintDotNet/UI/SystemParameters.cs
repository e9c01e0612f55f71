using PaintDotNet.Rendering;
using System;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using WinFormsRectangle = System.Drawing.Rectangle;

namespace PaintDotNet.UI
{
    internal static class SystemParameters
    {
        public static int KeyboardDelay => System.Windows.Forms.SystemInformation.KeyboardDelay;

        public static int KeyboardDelayMs
        {
            get
            {
                // Raw setting 0..3 maps to 250, 500, 750 or 1000 ms of delay before key repeat
                // starts. It is not clamped, so an out-of-range value extrapolates linearly.
                int value = KeyboardDelay;

                // value ranges from [0,3] per documentation of SPI_GETKEYBOARDDELAY
                return 250 + (value * 250);
            }
        }

        public static int KeyboardSpeed => System.Windows.Forms.SystemInformation.KeyboardSpeed;

        public static double KeyboardSpeedHz
        {
            get
            {
                int value = KeyboardSpeed;

                // value ranges from [0,31] per documentation of SPI_GETKEYBOARDSPEED
                double frac = Math.Clamp(value, 0, 31) / 31.0;
                return 2.5 + (frac * (30.0 - 2.5));
            }
        }

        /// <summary>
        /// System drag threshold in pixels; movement below it should not start a drag.
        /// </summary>
        public static double MinimumHorizontalDragDistance => System.Windows.Forms.SystemInformation.DragSize.Width;

        public static double MinimumVerticalDragDistance => System.Windows.Forms.SystemInformation.DragSize.Height;

        /// <summary>
        /// Whether the system animates controls inside windows (the "animate controls and elements
        /// inside windows" setting); true when the setting cannot be read.
        /// </summary>
        public static unsafe bool ClientAreaAnimation
        {
            get
            {
                TerraFX.Interop.Windows.BOOL enabled = false;
                bool read = TerraFX.Interop.Windows.Windows.SystemParametersInfoW(
                    TerraFX.Interop.Windows.Windows.SPI_GETCLIENTAREAANIMATION,
                    0,
                    &enabled,
                    0);
                return !read || enabled;
            }
        }

        private static int isWatchingCursorScale;
        private static int lastCursorScale;
        private static EventHandler? cursorScaleChanged;

        /// <summary>
        /// The size of the mouse pointer as a multiple of the standard size (the accessibility
        /// setting, 1 to 15); 1 when it is not set.
        /// </summary>
        public static int CursorScale
        {
            get
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Accessibility");
                return key?.GetValue("CursorSize") is int size && size >= 1 ? size : 1;
            }
        }

        /// <summary>
        /// Raised, on the thread that watches the system's settings, when the user changes the
        /// size of the mouse pointer.
        /// </summary>
        public static event EventHandler? CursorScaleChanged
        {
            add
            {
                if (Interlocked.Exchange(ref isWatchingCursorScale, 1) == 0)
                {
                    Volatile.Write(ref lastCursorScale, CursorScale);
                    SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
                }

                cursorScaleChanged += value;
            }

            remove => cursorScaleChanged -= value;
        }

        private static void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // The pointer size comes with a general settings change; only a new size is told.
            int cursorScale = CursorScale;
            if (Interlocked.Exchange(ref lastCursorScale, cursorScale) != cursorScale)
            {
                cursorScaleChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
