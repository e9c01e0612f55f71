/*
 * A horizontal scroll bar that forwards handle creation and theme changes to a dark-theme handler
 * and holds a compositor clock boost scope while the pointer is over it.
 */
using PaintDotNet.Composition;
using PaintDotNet.VisualStyling;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnHScrollBar
        : HScrollBar, IUxDarkThemeHandlerHost, IOnThemeConfigChanged
    {
        private UxDarkThemeHandler darkThemeHandler;
        /// <summary>
        /// Non-null only between mouse enter and leave, or until disposal.
        /// </summary>
        private BoostCompositorClockScope boostCompositorClockScope;

        public PdnHScrollBar()
        {
            darkThemeHandler = new(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref boostCompositorClockScope, disposing);
            base.Dispose(disposing);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            darkThemeHandler.RelayAfterHandleCreated();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Guards against a second enter without a leave creating a second scope.
            if (boostCompositorClockScope is null)
            {
                boostCompositorClockScope = new();
            }

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Ends the boost as soon as the pointer leaves.
            DisposableUtil.Free(ref boostCompositorClockScope);
            base.OnMouseLeave(e);
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged() => darkThemeHandler.RelayThemeConfigChanged();

        /// <summary>
        /// Reports the base control's handle state to the dark-theme handler.
        /// </summary>
        bool IUxDarkThemeHandlerHost.IsHandleCreated => base.IsHandleCreated;
    }
}
