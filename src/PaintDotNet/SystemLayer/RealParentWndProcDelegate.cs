/*
 * Delegate that receives a Windows Forms message by reference.
 */
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer
{
    internal delegate void RealParentWndProcDelegate(ref Message m);
}
