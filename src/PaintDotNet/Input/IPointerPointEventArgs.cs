/*
 * Pointer arguments carrying a single point and the Shift/Control modifier state.
 */
namespace PaintDotNet.Input
{
    internal interface IPointerPointEventArgs
        : IPointerEventArgs
    {
        PointerPoint Point { get; }
        PointerModifierKeys ModifierKeys { get; }
    }
}
