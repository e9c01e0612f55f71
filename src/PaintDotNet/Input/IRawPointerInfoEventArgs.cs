/*
 * Raw pointer arguments that add the full RawPointerInfo record for the pointer.
 */
namespace PaintDotNet.Input
{
    internal interface IRawPointerInfoEventArgs
        : IRawPointerEventArgs
    {
        RawPointerInfo PointerInfo { get; }
    }
}
