/*
 * Outcome of the color profile dialog: cancel, convert, or assign.
 */
namespace PaintDotNet.Dialogs;

internal enum ColorProfileDialogResult
{
    Cancel,
    Convert,
    Assign,
}
