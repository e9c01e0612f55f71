/*
 * Receiver for horizontal mouse wheel events, delivered as MouseHWheelEventArgs.
 */
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal interface IMouseHWheelSink
    {
        void OnMouseHWheel(MouseHWheelEventArgs e);
    }
}
