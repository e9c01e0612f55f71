/*
 * A MenuStrip with click-through enabled and 16×16 DIP image scaling. It adds a per-thread counter
 * that callers push and pop to report whether any menu or drop-down is active on that thread.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Threading;

namespace PaintDotNet.Controls
{
    internal class MenuStripEx
        : MenuStrip
        , IIsDisposed
    {
        public MenuStripEx()
        {
            AllowClickThrough = true;
            ImageScalingSize = imageScalingSize;
        }

        private static readonly PdnThreadLocal<int> perThreadGlobalIsAnyMenuOrDropDownActive = new(nameof(MenuStripEx) + "." + nameof(perThreadGlobalIsAnyMenuOrDropDownActive), getDefaultValue: () => 0);
        /// <summary>
        /// Computed once, at type initialization, from the scale factor at that moment; for
        /// example, 24×24 pixels at a factor of 1.5.
        /// </summary>
        private static readonly Size imageScalingSize = (Size)UIScaleFactor.Current.ConvertDipsToPixelsInt(16, 16);

        public static bool IsAnyMenuOrDropDownActive
        {
            get
            {
                return perThreadGlobalIsAnyMenuOrDropDownActive.Value > 0;
            }
        }

        public static void PushMenuOrDropDownActive()
        {
            ++perThreadGlobalIsAnyMenuOrDropDownActive.Value;
        }

        public static void PopMenuOrDropDownActive()
        {
            --perThreadGlobalIsAnyMenuOrDropDownActive.Value;
        }

        bool IIsDisposed.IsDisposed => base.IsDisposed;

    }
}
