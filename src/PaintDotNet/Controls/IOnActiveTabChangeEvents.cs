/*
 * Called before and after a tab's active state changes, and is given the new state each time.
 */
namespace PaintDotNet.Controls;

internal interface IOnActiveTabChangeEvents
{
    void OnActiveTabChanging(bool willBeActive);

    void OnActiveTabChanged(bool isNowActive);
}
