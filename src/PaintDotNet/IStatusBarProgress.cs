/*
 * Status bar progress control: set a percentage or null, read the value, reset it, or erase it
 * synchronously or asynchronously.
 */
namespace PaintDotNet;

internal interface IStatusBarProgress
{
    void EraseProgressStatusBar();
    void EraseProgressStatusBarAsync();
    double GetProgressStatusBarValue();
    void ResetProgressStatusBar();
    void SetProgressStatusBar(double? percent);
}
