using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A set of tab pages. Which tab is selected can be kept in a TabContainerStateProperty, so the
    /// dialog reopens on the same tab.
    /// </summary>
    public sealed class TabContainerControlInfo
        : StatefulControlInfo<TabContainerState, TabContainerStateProperty>
    {
        public TabContainerControlInfo()
            : this((TabContainerStateProperty?)null)
        {
        }

        public TabContainerControlInfo(TabContainerStateProperty? stateProperty)
            : base(stateProperty)
        {
        }

        private TabContainerControlInfo(TabContainerControlInfo cloneMe)
            : base(cloneMe)
        {
        }

        public override ControlInfo Clone() => new TabContainerControlInfo(this);

        /// <summary>
        /// The tab pages, in order.
        /// </summary>
        public IEnumerable<TabPageControlInfo> TabPages => this.ChildControls.OfType<TabPageControlInfo>();

        public TabPageControlInfo AddTab(TabPageControlInfo tabPage)
        {
            AddNonStateChildControl(tabPage);
            return tabPage;
        }

        public void RemoveTab(TabPageControlInfo tabPage)
        {
            RemoveNonStateChildControl(tabPage);
        }

        internal override Control CreateWinFormsControl() => new TabContainerControl(this);
    }
}
