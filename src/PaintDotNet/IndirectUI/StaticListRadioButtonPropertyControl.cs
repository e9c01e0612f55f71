/*
 * Shows a static-list choice property as a column of radio buttons, one for each entry of Choices
 * and in the same order. Checking a button writes its choice to the property through
 * SetPropertyValueFromUI. When the property changes, OnUpdateFromProperty checks only the button
 * at the value's index. Layout stacks the buttons at the full width with no gap between them.
 */
using PaintDotNet.PropertySystem;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet.IndirectUI
{
    [PropertyControlInfo(typeof(StaticListChoiceProperty), PropertyControlType.RadioButton)]
    internal sealed class StaticListRadioButtonPropertyControl
        : ChoicePropertyControl
    {
        /// <summary>
        /// Kept parallel to Choices: the button at index i stands for Choices[i].
        /// OnUpdateFromProperty and OnFirstSelect index into this list with the choice index.
        /// </summary>
        private readonly List<RadioButton> radioButtons = new List<RadioButton>();

        public StaticListRadioButtonPropertyControl(PropertyControlInfo propInfo)
            : base(propInfo)
        {
            for (int i = 0; i < this.Choices.Length; ++i)
            {
                // A fresh copy for the handler to capture. A for loop has a single i that all
                // lambdas would share, so every button would end up seeing the final value.
                int index = i;
                var radioButton = new RadioButton
                {
                    Name = "radioButton" + i.ToString(CultureInfo.InvariantCulture),
                    AutoSize = false,
                    UseMnemonic = false,
                    Text = GetChoiceText(this.Choices[i]),
                };

                radioButton.CheckedChanged += (s, e) =>
                {
                    // Unchecking the previously selected button also raises CheckedChanged, so
                    // only the newly checked button writes a value.
                    if (radioButton.Checked)
                    {
                        SetPropertyValueFromUI(this.Choices[index]);
                    }
                };

                this.radioButtons.Add(radioButton);
                this.Controls.Add(radioButton);
            }

            // Runs once, after all the buttons exist, so they start out matching the property's
            // current value.
            OnPropertyValueChanged();
        }

        protected override void OnUpdateFromProperty()
        {
            int selected = IndexOfValue();
            for (int i = 0; i < this.radioButtons.Count; ++i)
            {
                // A negative index never equals i, so a value that is not in the list leaves every
                // button unchecked.
                this.radioButtons[i].Checked = i == selected;
            }
        }

        protected override bool OnFirstSelect()
        {
            int selected = IndexOfValue();
            // When no choice is selected, no button takes focus and the method returns false.
            return selected >= 0 && this.radioButtons[selected].Focus();
        }

        protected override int OnLayoutBody(int top, int width, int padding)
        {
            int y = top;
            foreach (RadioButton radioButton in this.radioButtons)
            {
                int height = radioButton.GetPreferredSize(new Size(width, 0)).Height;
                radioButton.SetBounds(0, y, width, height);
                y = radioButton.Bottom;
            }

            // This is the bottom of the last button, or top itself when the list has no choices.
            return y;
        }
    }
}
