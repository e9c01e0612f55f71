using System.Windows.Forms;

namespace PaintDotNet
{
    internal static class ApplicationUtil
    {
        /// <summary>
        /// The control of the program's active form that has the keyboard focus; null when none of
        /// the program's forms is active.
        /// </summary>
        public static Control? FindFocus()
        {
            return Form.ActiveForm?.FindFocus();
        }

        /// <summary>
        /// True when the foreground window (the one the user works in) is one of this process's.
        /// </summary>
        public static bool IsOurAppActiveNative => SystemLayer.UIHelpers.IsOurAppActiveNative;
    }
}
