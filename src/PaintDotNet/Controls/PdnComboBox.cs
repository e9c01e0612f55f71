/*
 * Combo box that gives a holder for its drop-down child window to a dark-theme handler, fills that
 * holder after its handle is created, clears it after destruction, and passes theme changes on to
 * the handler.
 */
using PaintDotNet.VisualStyling;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal class PdnComboBox : ComboBox, IOnThemeConfigChanged
    {
        private readonly DropDownChildHandleInfo dropDownChild;
        private readonly UxDarkThemeHandler darkThemeHandler;

        public PdnComboBox()
        {
            this.dropDownChild = new DropDownChildHandleInfo();
            this.darkThemeHandler = new UxDarkThemeHandler(this.dropDownChild);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // The base call runs first so that the window handle exists before the child is looked
            // up.
            base.OnHandleCreated(e);
            this.dropDownChild.TrySetHandle(this);
            this.darkThemeHandler.RelayAfterHandleCreated();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            this.dropDownChild.Reset();
        }

        void IOnThemeConfigChanged.OnThemeConfigChanged()
        {
            this.darkThemeHandler.RelayThemeConfigChanged();
        }
    }
}
