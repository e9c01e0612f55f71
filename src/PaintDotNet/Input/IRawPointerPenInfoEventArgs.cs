/*
 * Raw pointer info arguments that add pen-specific data as a RawPointerPenInfo record.
 */
namespace PaintDotNet.Input
{
    internal interface IRawPointerPenInfoEventArgs
        : IRawPointerInfoEventArgs
    {
        RawPointerPenInfo PointerPenInfo { get; }
    }
}
