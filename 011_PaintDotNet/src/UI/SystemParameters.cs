using PaintDotNet.Rendering;
using System;
using System.Linq;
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
    }
}
