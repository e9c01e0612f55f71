/*
 * Delegate for progress events whose sender may be null.
 */
namespace PaintDotNet
{
    public delegate void ProgressEventHandler(object? sender, ProgressEventArgs e);
}
