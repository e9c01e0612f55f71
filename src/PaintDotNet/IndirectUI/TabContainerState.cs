/*
 * A record struct holding a tab container's state, which is just the selected tab index.
 */
namespace PaintDotNet.IndirectUI
{
    public record struct TabContainerState
    {
        public int SelectedTabIndex { get; init; }

        public TabContainerState(int selectedTabIndex)
        {
            this.SelectedTabIndex = selectedTabIndex;
        }
    }
}
