/*
 * Responses to a document click: select it or close it.
 */
namespace PaintDotNet;

internal enum DocumentClickAction
{
    Select,
    Close
}
