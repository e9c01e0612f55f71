/*
 * Passes a WinForms Message to the processor as a Win32Message by reinterpreting the same memory
 * by reference, so changes show in m; both structs must share one layout.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PaintDotNet.Interop;
using PaintDotNet.SystemLayer.Input;

namespace PaintDotNet.Input
{
    internal static class RawPointerMessageProcessorExtensions
    {
        public static ProcessMessageResult ProcessMessage(
            this IRawPointerMessageProcessor processor,
            ref Message m)
        {
            return processor.ProcessMessage(ref Unsafe.As<Message, Win32Message>(ref m));
        }
    }
}
