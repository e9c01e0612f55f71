using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet
{
    /// <summary>
    /// A wrapper around the Win32 <see cref="TITLEBARINFOEX"/> Windows Structure.
    /// </summary>
    internal readonly struct TitleBarInfo
    {
        /// <summary>
        /// Kept by value; each state property above reads one rgstate slot and casts it to
        /// TitleBarElementState.
        /// </summary>
        private readonly TITLEBARINFOEX data;

        /// <summary>
        /// The state of the combined title bar, AKA the textfield.
        /// </summary>
        public TitleBarElementState TitleBarState => (TitleBarElementState)this.data.rgstate[(int)TitleBarIndexes.TitleBar];

        /// <summary>
        /// The state of the Minimize button.
        /// </summary>
        public TitleBarElementState MinimizeButtonState => (TitleBarElementState)this.data.rgstate[(int)TitleBarIndexes.Minimize];

        /// <summary>
        /// The state of the Maximize button.
        /// </summary>
        public TitleBarElementState MaximizeButtonState => (TitleBarElementState)this.data.rgstate[(int)TitleBarIndexes.Maximize];

        /// <summary>
        /// The state of the Help button, if present.
        /// </summary>
        public TitleBarElementState HelpButtonState => (TitleBarElementState)this.data.rgstate[(int)TitleBarIndexes.Help];

        /// <summary>
        /// The state of the Close button.
        /// </summary>
        public TitleBarElementState CloseButtonState => (TitleBarElementState)this.data.rgstate[(int)TitleBarIndexes.Close];

        /// <summary>
        /// The struct is copied into the field, so later changes to the caller's TITLEBARINFOEX do
        /// not show through this instance.
        /// </summary>
        internal TitleBarInfo(ref TITLEBARINFOEX tbInfoEx)
        {
            this.data = tbInfoEx;
        }
    }
}
