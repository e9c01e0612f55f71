/*
 * A ScrollPanel that can keep its horizontal scroll bar hidden across resizes. It forwards handle
 * creation and theme configuration changes to a UxDarkThemeHandler that it hosts itself.
 */
using System;
using PaintDotNet.VisualStyling;

namespace PaintDotNet.Controls
{
    internal class PanelEx
        : ScrollPanel
        , IUxDarkThemeHandlerHost
        , IOnThemeConfigChanged
    {
        private readonly UxDarkThemeHandler darkThemeHandler;

        public PanelEx()
        {
            darkThemeHandler = new UxDarkThemeHandler(this);
        }

        public bool HideHScroll
        {
            get;
            set;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Read once so that suspend and resume stay paired even if the property changes during
            // the base call.
            bool hideHScroll = HideHScroll;

            if (hideHScroll)
            {
                ControlUtil.SuspendControlPainting(this);
            }

            base.OnSizeChanged(e);

            if (hideHScroll)
            {
                ControlUtil.HideHorizontalScrollBar(this);
                ControlUtil.ResumeControlPainting(this);
                // Painting was suspended across the layout, so the panel and its children are
                // invalidated to redraw.
                Invalidate(true);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            darkThemeHandler.RelayAfterHandleCreated();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged() => darkThemeHandler.RelayThemeConfigChanged();

        bool IUxDarkThemeHandlerHost.IsHandleCreated => base.IsHandleCreated;
    }
}
