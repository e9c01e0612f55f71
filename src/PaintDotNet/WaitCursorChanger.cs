/*
 * Shows a wait cursor for the lifetime of an instance: the constructor saves the control's
 * UseWaitCursor flag and the current cursor, then switches both to waiting, and disposing puts
 * both back. Wrapping it in a using block makes the restore run however the block exits.
 */
using System.Windows.Forms;

namespace PaintDotNet
{
    public sealed class WaitCursorChanger
        : Disposable
    {
        private readonly Control control;
        private readonly bool oldControlUseWaitCursor;
        private Cursor? oldCursor;

        public WaitCursorChanger(Control control)
        {
            this.control = control;

            // A null control is tolerated, and then only the global cursor changes.
            if (this.control is not null)
            {
                this.oldControlUseWaitCursor = this.control.UseWaitCursor;
                this.control.UseWaitCursor = true;
            }

            this.oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.oldCursor != null)
                {
                    Cursor.Current = this.oldCursor;
                    // Clearing the saved cursor stops a later call from restoring it again.
                    this.oldCursor = null;
                }

                if (this.control is not null)
                {
                    this.control.UseWaitCursor = this.oldControlUseWaitCursor;
                }
            }

            base.Dispose(disposing);
        }
    }
}
