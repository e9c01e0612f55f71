/*
 * Tool strip item that reports whether it is a tab stop.
 */
namespace PaintDotNet.Controls;

internal interface IPdnToolStripItem
{
    bool TabStop { get; }
}
