/*
 * Raw pointer arguments carrying the pointer ID and type alongside the Handled flag.
 */
namespace PaintDotNet.Input
{
    internal interface IRawPointerEventArgs
        : IInputEventArgs
    {
        int PointerID { get; }
        PointerType PointerType { get; }
    }
}
