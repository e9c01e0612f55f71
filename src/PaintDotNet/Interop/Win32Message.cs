/*
 * Wraps a Windows Forms Message and exposes its window handle, message id, parameters and result
 * as read/write properties that forward to that inner value. Because this is a struct, the setters
 * change only this copy.
 */
using System.Windows.Forms;

namespace PaintDotNet.Interop;

internal struct Win32Message
{
    private Message message;

    public nint HWnd { get => message.HWnd; set => message.HWnd = value; }
    public int Msg { get => message.Msg; set => message.Msg = value; }
    public nint WParam { get => message.WParam; set => message.WParam = value; }
    public nint LParam { get => message.LParam; set => message.LParam = value; }
    public nint Result { get => message.Result; set => message.Result = value; }
}
