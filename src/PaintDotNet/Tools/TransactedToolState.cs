/*
 * States of a transacted tool: inactive, idle, drawing, dirty, or editing.
 */
namespace PaintDotNet.Tools;

internal enum TransactedToolState
{
    Inactive,
    Idle,
    Drawing,
    Dirty,
    Editing
}
