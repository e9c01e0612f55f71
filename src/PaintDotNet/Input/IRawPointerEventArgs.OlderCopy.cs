/*
 * Base raw pointer args identifying the pointer and its input type.
 */
namespace PaintDotNet.Input;

internal interface IRawPointerEventArgs :
    IInputEventArgs
{
    int PointerID { get; }

    PointerInputType PointerType { get; }
}
