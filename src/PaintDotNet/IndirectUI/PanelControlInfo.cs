/*
 * Describes a panel whose child controls are stacked from top to bottom. Children are kept in the
 * base class's list through AddChildControl and RemoveChildControl. CreateWinFormsControl builds a
 * single-column FlowLayoutPanel and creates each child's own control in list order.
 */
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    /// <summary>
    /// A container whose child controls are stacked from top to bottom.
    /// </summary>
    public sealed class PanelControlInfo
        : ControlInfo
    {
        public PanelControlInfo()
        {
        }

        private PanelControlInfo(PanelControlInfo cloneMe)
            : base(cloneMe)
        {
        }

        public override ControlInfo Clone() => new PanelControlInfo(this);

        public T AddChildControl<T>(T controlInfo)
            where T : ControlInfo
        {
            // Returns the same instance, so a caller can add a child and keep configuring it in
            // one expression.
            GetChildControlsCore().Add(controlInfo);
            return controlInfo;
        }

        public void RemoveChildControl(ControlInfo controlInfo)
        {
            GetChildControlsCore().Remove(controlInfo);
        }

        internal override Control CreateWinFormsControl()
        {
            // No wrapping keeps the children in one column, and GrowAndShrink sizes the panel to
            // fit them.
            var panel = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
            };

            // Layout is suspended while children are added so it doesn't run after each one;
            // ResumeLayout(false) restarts it without forcing a layout right away.
            panel.SuspendLayout();

            foreach (ControlInfo child in GetChildControlsCore())
            {
                panel.Controls.Add(child.CreateWinFormsControl());
            }

            panel.ResumeLayout(false);
            return panel;
        }
    }
}
