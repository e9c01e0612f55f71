/*
 * Maps TabContainerStateProperty to the tab-container control type through the attribute, and
 * inherits all of its behavior from the NullPropertyControl base.
 */
namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(TabContainerStateProperty), PropertyControlType.TabContainerControl)]
    internal sealed class TabContainerStatePropertyControl
        : NullPropertyControl<TabContainerState, TabContainerStateProperty>
    {
        public TabContainerStatePropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
        }
    }
}
