/*
 * A control base for one section's UI: it keeps its section, makes its height fit its child
 * controls, and offers virtual hooks that the dialog calls before and after it switches pages.
 * PanelHeight is set by the dialog and not read here.
 */
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaintDotNet.Controls;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Dialogs
{
    internal class TabbedDialogPage
        : Control
    {
        private readonly TabbedDialogSection section;

        public TabbedDialogPage(TabbedDialogSection section)
        {
            this.section = Validate.IsNotNull(section, nameof(section));
        }

        public TabbedDialogSection Section => this.section;
        public int PanelHeight { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Height becomes the lowest child bottom plus 8 DIPs, e.g. child bottoms 120 and 200
            // at 100% give 208. An empty page is 16 pixels high, and the width stays unchanged.
            int bottomPadding = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);

            if (this.Controls.Count > 0)
            {
                int bottom = this.Controls.Cast<Control>().Max(c => c.Bottom);
                this.ClientSize = new Size(ClientSize.Width, bottom + bottomPadding);
            }
            else
            {
                this.ClientSize = new Size(ClientSize.Width, 16);
            }

            base.OnLayout(levent);
        }

        /// <summary>
        /// Internal entry points let the dialog trigger the hooks, while derived pages override the
        /// protected virtual methods, which do nothing here.
        /// </summary>
        internal void NotifyActiveTabChanging(bool willBeActive)
        {
            OnActiveTabChanging(willBeActive);
        }

        protected virtual void OnActiveTabChanging(bool willBeActive)
        {
        }

        internal void NotifyActiveTabChanged(bool isNowActive)
        {
            OnActiveTabChanged(isNowActive);
        }

        protected virtual void OnActiveTabChanged(bool isNowActive)
        {
        }
    }
}
