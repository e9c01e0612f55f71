/*
 * Event data carrying a fixed key combination plus a Handled flag that handlers can set to report
 * that they consumed the key.
 */
using System;
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer;

internal sealed class ProcessCmdKeyEventArgs : EventArgs
{
    private bool handled;
    private Keys keyData;

    public bool Handled
    {
        get { return handled; }
        set { handled = value; }
    }

    public Keys KeyData
    {
        get { return keyData; }
    }

    public ProcessCmdKeyEventArgs(Keys keyData, bool handled)
    {
        this.keyData = keyData;
        this.handled = handled;
    }
}
