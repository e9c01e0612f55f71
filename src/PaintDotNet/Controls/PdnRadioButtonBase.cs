/*
 * Gives owner-drawn radio buttons their checked state, their grouping and their visual state.
 * Checking a button unchecks every other PdnRadioButtonBase under the same parent and moves the
 * tab stop to the checked one. Focus entry and clicks check a button, and mnemonics cycle through
 * buttons that share a hotkey. UpdateVisualState turns enabled, press, hover and checked status
 * into a RadioButtonState, picks a theme transition time for it, and stores it in the state field.
 * The base class paints through OnPaintButton, which hands that state to the derived
 * OnPaintRadioButton.
 */
using PaintDotNet.Collections;
using PaintDotNet.VisualStyling;
using System;
using System.Linq;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Controls
{
    internal abstract class PdnRadioButtonBase
        : PdnButtonBase
    {
        public event EventHandler? IsCheckedChanged;
        protected virtual void OnIsCheckedChanged()
        {
            this.IsCheckedChanged.Raise(this);
        }

        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // When a button is checked, each sibling radio button is set to false, which
                // leaves it unchecked and out of the tab order. The loop reaches this control too
                // and clears its TabStop, which is set back to true below. Setting a sibling to
                // false does not loop again, because only the true branch walks the siblings. Any
                // change raises IsCheckedChanged and then requests a visual-state update.
                this.VerifyThreadAccess();
                if (value != this.isChecked)
                {
                    if (value)
                    {
                        var controls = this.Parent?.Controls;

                        if (controls is not null)
                        {
                            foreach (var control in controls)
                            {
                                if (control is PdnRadioButtonBase pdnRadioButton)
                                {
                                    pdnRadioButton.IsChecked = false;
                                    pdnRadioButton.TabStop = false;
                                }
                            }
                        }
                    }

                    this.isChecked = value;
                    this.TabStop = true;
                    this.OnIsCheckedChanged();
                    this.PerformVisualStateChange(false);
                }
            }
        }

        protected abstract void OnPaintRadioButton(IDeviceContext dc, RadioButtonState radioButtonState, bool drawFocusCues, bool drawKeyboardCues);

        /// <summary>
        /// This is the last state computed by UpdateVisualState, and it is what painting uses.
        /// </summary>
        private RadioButtonState state = RadioButtonState.UncheckedNormal;
        private bool previousFocus;

        protected PdnRadioButtonBase()
        {
            // A button starts outside the tab order; it only gains a tab stop once it is checked.
            this.TabStop = false;
        }

        protected override void OnEnter(EventArgs e)
        {
            // Any focus entry checks the button, so moving focus onto it with the keyboard also
            // selects it.
            this.IsChecked = true;
            base.OnEnter(e);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (!this.CanSelect)
            {
                return false;
            }
            else if (!Control.IsMnemonic(charCode, this.Text))
            {
                return false;
            }
            else
            {
                if (this.Parent is not null)
                {
                    // The query is deferred, so every IndexOf, Any, FirstIndexWhere and Count call
                    // below runs it again over the siblings that share this mnemonic, sorted by
                    // TabIndex.
                    var lowerIndexRadioButtons =
                        from Control control in this.Parent.Controls
                        where control is PdnRadioButtonBase
                        let rb = (PdnRadioButtonBase)control
                        where Control.IsMnemonic(charCode, rb.Text)
                        orderby rb.TabIndex ascending
                        select rb;

                    int mnemonicRadioButtonIndex = lowerIndexRadioButtons.IndexOf(this);
                    bool radioGroupHasCheckedRB = lowerIndexRadioButtons.Where(rb => rb.IsChecked).Any();

                    // If no button in the set is checked, the first one in tab order takes focus.
                    // Otherwise focus goes to the button just after the first checked one,
                    // wrapping around. For example, with three matches and index 1 checked, (1 +
                    // 1) % 3 = 2 is focused. Focusing it checks it through OnEnter, so the next
                    // press reaches index 0. Any button that is not next falls through to the base
                    // handler.
                    if (mnemonicRadioButtonIndex == 0 && !radioGroupHasCheckedRB)
                    {
                        this.Focus();
                        return true;
                    }

                    int firstCheckedRB = lowerIndexRadioButtons.FirstIndexWhere(rb => rb.IsChecked);
                    int count = lowerIndexRadioButtons.Count();

                    if (mnemonicRadioButtonIndex == (firstCheckedRB + 1) % count)
                    {
                        this.Focus();
                        return true;
                    }
                }

                return base.ProcessMnemonic(charCode);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Every sibling is unchecked first, including this one, and then this one is checked.
            // Clicking an already checked button therefore raises IsCheckedChanged twice, once for
            // false and once for true.
            var controls = this.Parent?.Controls;

            if (controls is not null)
            {
                var radioButtons = controls.OfType<PdnRadioButtonBase>();

                foreach (var radioButton in radioButtons)
                {
                    radioButton.IsChecked = false;
                }
            }

            this.IsChecked = true;
            base.OnClick(e);
        }

        protected override void OnPaintButton(IDeviceContext dc, bool drawFocusCues, bool drawKeyboardCues)
        {
            this.OnPaintRadioButton(dc, this.state, drawFocusCues, drawKeyboardCues);
        }

        private bool isChecked;

        /// <summary>
        /// States are chosen in priority order: disabled, then pressed with the cursor still
        /// inside, then hover, then normal. Each has a checked and an unchecked form. A focus
        /// change alone also counts as a change, so the focus cue repaints. The animation duration
        /// is set only when something changed.
        /// </summary>
        protected override bool UpdateVisualState()
        {
            var oldState = this.state;

            if (!this.Enabled)
            {
                this.state = this.isChecked ? RadioButtonState.CheckedDisabled : RadioButtonState.UncheckedDisabled;
            }
            else if (this.IsPressing && this.ContainsMouseCursor)
            {
                this.state = this.isChecked ? RadioButtonState.CheckedPressed : RadioButtonState.UncheckedPressed;
            }
            else if (this.IsHovering)
            {
                this.state = this.isChecked ? RadioButtonState.CheckedHot : RadioButtonState.UncheckedHot;
            }
            else
            {
                this.state = this.isChecked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;
            }

            bool changed = oldState != this.state
                        || this.previousFocus != this.Focused;

            if (changed)
            {
                this.AnimationDurationMs = this.GetAnimationDuration(oldState, this.state);
            }

            this.previousFocus = this.Focused;
            return changed;
        }

        private int GetAnimationDuration(RadioButtonState fromState, RadioButtonState toState)
        {
            int duration = 0;

            // The transition time comes from the theme's radio button class, with the state enum
            // values passed as theme state ids. Without visual styling it is 0. Non-critical
            // failures also give 0, so there is no animation, and critical exceptions propagate.
            if (UseVisualStyling)
            {
                try
                {
                    duration = VisualStyleRendererUtil.GetStateTransitionDurationMs(
                        VisualStyleRendererUtil.GetRenderer(VisualStyleElement.Button.RadioButton.UncheckedNormal),
                        (int)fromState,
                        (int)toState);
                }
                catch (Exception ex)
                {
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }
                    else
                    {
                        duration = 0;
                    }
                }
            }

            return duration;
        }
    }
}
