/*
 * Shows a static-list choice property as a drop-down list with one item per choice, in Choices
 * order, so an item's index is the choice's index. Picking an item writes the choice at that
 * index. OnUpdateFromProperty selects the item at IndexOfValue.
 */
using PaintDotNet.PropertySystem;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StaticListChoiceProperty), PropertyControlType.DropDown, IsDefault = true)]
    internal sealed class StaticListDropDownPropertyControl
        : ChoicePropertyControl
    {
        private readonly ComboBox comboBox;

        public StaticListDropDownPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            // DropDownList lets the user only pick from the items, never type text.
            this.comboBox = new ComboBox { Name = "comboBox", DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (object choice in this.Choices)
            {
                this.comboBox.Items.Add(GetChoiceText(choice));
            }

            this.comboBox.SelectedIndexChanged += (s, e) =>
            {
                int index = this.comboBox.SelectedIndex;
                // An index of -1 means no item is selected and writes nothing.
                if (index >= 0)
                {
                    SetPropertyValueFromUI(this.Choices[index]);
                }
            };

            this.Controls.Add(this.comboBox);
            OnPropertyValueChanged();
        }

        protected override void OnUpdateFromProperty()
        {
            this.comboBox.SelectedIndex = IndexOfValue();
        }

        protected override bool OnFirstSelect() => this.comboBox.Focus();

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            // Spans the full width at the combo box's preferred height.
            this.comboBox.SetBounds(0, top, width, this.comboBox.PreferredHeight);
            return this.comboBox.Bottom;
        }
    }
}
