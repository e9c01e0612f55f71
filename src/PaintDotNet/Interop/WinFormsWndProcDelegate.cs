/*
 * Window procedure signature that receives the WinForms message by reference, so it may change it.
 */
using System.Windows.Forms;

namespace PaintDotNet.Interop
{
    internal delegate void WinFormsWndProcDelegate(ref Message m);
}
