/*
 * Lets a raw pointer processor take a WinForms Message by reinterpreting the reference as a
 * Win32Message over the same memory.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaintDotNet.Interop;

namespace PaintDotNet.Input;

internal static class RawPointerMessageProcessorExtensions
{
    public static ProcessMessageResult ProcessMessage(this IRawPointerMessageProcessor processor, ref Message m)
    {
        return processor.ProcessMessage(ref Unsafe.As<Message, Win32Message>(ref m));
    }
}
