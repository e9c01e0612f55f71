/*
 * Accepts WinForms mouse events relayed from a sender, with one method per event. Each method
 * returns a bool to the caller that relayed the event.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet.Input
{
    internal interface IWinFormsMouseEventSink
    {
        bool RelayMouseEnter(object sender, EventArgs e);
        bool RelayMouseDown(object sender, MouseEventArgs e);
        bool RelayMouseMove(object sender, MouseEventArgs e);
        bool RelayMouseUp(object sender, MouseEventArgs e);
        bool RelayMouseClick(object sender, MouseEventArgs e);
        bool RelayMouseDoubleClick(object sender, MouseEventArgs e);
        bool RelayMouseWheel(object sender, MouseEventArgs e);
        /// <summary>
        /// Horizontal wheel uses MouseHWheelEventArgs. Enter and Leave take plain EventArgs, which
        /// carry no position or buttons.
        /// </summary>
        bool RelayMouseHWheel(object sender, MouseHWheelEventArgs e);
        bool RelayMouseLeave(object sender, EventArgs e);
    }
}
