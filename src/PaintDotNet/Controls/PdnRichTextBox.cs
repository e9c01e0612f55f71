/*
 * A RichTextBox that hands theming to a UxDarkThemeHandler. Handle creation and theme-change
 * notifications are passed on to the handler, which reads the handle state through the host
 * interface.
 */
using PaintDotNet.VisualStyling;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnRichTextBox
        : RichTextBox,
          IUxDarkThemeHandlerHost,
          IOnThemeConfigChanged
    {
        private readonly UxDarkThemeHandler darkThemeHandler;

        public PdnRichTextBox()
        {
            this.darkThemeHandler = new UxDarkThemeHandler(this);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first so the native handle exists before the handler is notified.
            base.OnHandleCreated(e);
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            this.darkThemeHandler.RelayThemeConfigChanged();
        }

        bool IUxDarkThemeHandlerHost.IsHandleCreated => this.IsHandleCreated;
    }
}
