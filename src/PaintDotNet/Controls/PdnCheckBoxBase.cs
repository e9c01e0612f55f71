/*
 * Holds a check box's checked flag and combines it with enabled, pressed and hover status into a
 * CheckBoxState, which painting passes to the derived OnPaintCheckBox. Clicks and mnemonics toggle
 * IsChecked, and each real change raises IsCheckedChanged and then requests a visual state update.
 * UpdateVisualState recomputes the state, reports whether the state or the focus changed, and on a
 * change takes an animation duration from the theme's transition timing.
 */
using PaintDotNet.Direct2D1;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using IDeviceContext = System.Drawing.IDeviceContext;

namespace PaintDotNet.Controls
{
    internal abstract class PdnCheckBoxBase
        : PdnButtonBase
    {
        public event EventHandler? IsCheckedChanged;
        protected virtual void OnIsCheckedChanged()
        {
            IsCheckedChanged.Raise(this);
        }

        private bool isChecked;
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                // The thread check runs before the comparison, and setting the same value raises
                // no event.
                this.VerifyThreadAccess();

                if (value != this.isChecked)
                {
                    this.isChecked = value;
                    // Handlers run before PerformVisualStateChange, while the painted state still
                    // reflects the old value.
                    OnIsCheckedChanged();
                    PerformVisualStateChange(false);
                }
            }
        }

        protected abstract void OnPaintCheckBox(
            IDeviceContext dc,
            CheckBoxState checkBoxState,
            bool drawFocusCues,
            bool drawKeyboardCues);

        /// <summary>
        /// Focus as of the last UpdateVisualState, so that a change in focus alone counts as a
        /// visual change.
        /// </summary>
        private bool previousFocus;

        protected PdnCheckBoxBase()
        {
        }

        protected override void OnClick(EventArgs e)
        {
            // Focus is taken before the toggle, so the focus cue and the new check state are
            // updated together.
            Focus();
            this.IsChecked = !this.IsChecked;
            base.OnClick(e);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // Pressing the mnemonic character in Text runs PerformClick, which goes through the
            // same toggle as a mouse click.
            if (this.CanSelect && Control.IsMnemonic(charCode, this.Text))
            {
                PerformClick();
                return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Starts at UncheckedNormal and changes only in UpdateVisualState; painting reads this
        /// cached value.
        /// </summary>
        private CheckBoxState state = CheckBoxState.UncheckedNormal;

        protected override void OnPaintButton(
            IDeviceContext dc,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            OnPaintCheckBox(dc, this.state, drawFocusCues, drawKeyboardCues);
        }

        protected override bool UpdateVisualState()
        {
            CheckBoxState prevState = this.state;

            // Priority: disabled, then pressed only while the cursor is inside, then hover, then
            // normal; dragging out while pressed drops to hot or normal.
            if (!Enabled)
            {
                state = isChecked ? CheckBoxState.CheckedDisabled : CheckBoxState.UncheckedDisabled;
            }
            else if (IsPressing && ContainsMouseCursor)
            {
                state = isChecked ? CheckBoxState.CheckedPressed : CheckBoxState.UncheckedPressed;
            }
            else if (IsHovering)
            {
                state = isChecked ? CheckBoxState.CheckedHot : CheckBoxState.UncheckedHot;
            }
            else
            {
                state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
            }

            bool isVisuallyDifferent = prevState != this.state || previousFocus != Focused;

            if (isVisuallyDifferent)
            {
                // A change in focus alone asks for a duration with equal from and to states.
                AnimationDurationMs = GetAnimationDuration(prevState, this.state);
            }

            this.previousFocus = Focused;
            return isVisuallyDifferent;
        }

        private int GetAnimationDuration(CheckBoxState fromState, CheckBoxState toState)
        {
            int durationMs = 0;

            if (UseVisualStyling)
            {
                try
                {
                    // The states are passed as integer state ids; the renderer for UncheckedNormal
                    // serves only to reach the check box part's timing.
                    durationMs = VisualStyling.VisualStyleRendererUtil.GetStateTransitionDurationMs(
                        VisualStyling.VisualStyleRendererUtil.GetRenderer(VisualStyleElement.Button.CheckBox.UncheckedNormal),
                        (int)fromState,
                        (int)toState);
                }
                catch (Exception ex)
                {
                    // Critical exceptions are rethrown; any other failure, as well as running
                    // without visual styling, gives a duration of 0.
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }
                    else
                    {
                        durationMs = 0;
                    }
                }
            }

            return durationMs;
        }
    }
}
