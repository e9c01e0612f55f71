/*
 * Input event args whose Handled flag handlers can set.
 */
namespace PaintDotNet.Input;

internal interface IInputEventArgs
{
    bool Handled { get; set; }
}
