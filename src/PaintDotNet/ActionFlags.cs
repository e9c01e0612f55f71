/*
 * Combinable bit flags for actions; the zoom actions pass KeepToolActive together with
 * DoNotUseWaitCursor.
 */
namespace PaintDotNet;

[Flags]
internal enum ActionFlags
{
    None = 0,
    KeepToolActive = 1,
    DoNotUseWaitCursor = 2
}
