using PaintDotNet.Composition;
using PaintDotNet.VisualStyling;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// The vertical scroll bar of the program's own controls (text box, list view): as
    /// <see cref="PdnHScrollBar"/>, it follows the dark theme and boosts the compositor's clock
    /// while the pointer is over it, and it can take its range and position in one call.
    /// </summary>
    internal class PdnVScrollBar
        : VScrollBar, IUxDarkThemeHandlerHost, IOnThemeConfigChanged
    {
        private UxDarkThemeHandler darkThemeHandler;
        private BoostCompositorClockScope boostCompositorClockScope;

        public PdnVScrollBar()
        {
            darkThemeHandler = new(this);
        }

        /// <summary>
        /// Sets the range and then the position, which is clamped into the range. Setting the range
        /// first keeps the position valid: the scroll bar pulls its value into a new range itself.
        /// </summary>
        public void SetScrollInfo(int minimum, int maximum, int value)
        {
            Minimum = minimum;
            Maximum = maximum;
            Value = Math.Clamp(value, Minimum, Maximum);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref boostCompositorClockScope, disposing);
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The dark theme can only be applied once the window handle exists.
            darkThemeHandler.RelayAfterHandleCreated();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // One boost scope is held while the pointer is over the bar.
            if (boostCompositorClockScope is null)
            {
                boostCompositorClockScope = new();
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            DisposableUtil.Free(ref boostCompositorClockScope);
            base.OnMouseLeave(e);
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged() => darkThemeHandler.RelayThemeConfigChanged();

        bool IUxDarkThemeHandlerHost.IsHandleCreated => base.IsHandleCreated;
    }
}
