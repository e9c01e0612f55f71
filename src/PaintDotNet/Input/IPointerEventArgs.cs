/*
 * Pointer event arguments that add the pointer's ID and device type to the Handled flag.
 */
namespace PaintDotNet.Input
{
    internal interface IPointerEventArgs
        : IInputEventArgs
    {
        int PointerID { get; }
        PointerType PointerType { get; }
    }
}
