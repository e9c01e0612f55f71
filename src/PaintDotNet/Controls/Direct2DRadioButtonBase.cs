using PaintDotNet.Collections;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Direct2D1 = PaintDotNet.Direct2D1;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// A D2D version of a RadioButton.
    /// </summary>
    internal abstract class Direct2DRadioButtonBase
        : Direct2DButtonBase
    {
        private bool isChecked;
        private RadioButtonState state = RadioButtonState.UncheckedNormal;
        private bool previousFocus = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="Direct2DRadioButtonBase"/> class.
        /// </summary>
        protected Direct2DRadioButtonBase()
            : base()
        {
            // Only a checked button becomes a tab stop, so Tab enters the group once and lands on
            // the checked one.
            this.TabStop = false;
        }

        /// <summary>
        /// Occurs when the <see cref="IsChecked"/> property has changed.
        /// </summary>
        public event EventHandler? IsCheckedChanged;

        /// <summary>
        /// Raises the <see cref="IsCheckedChanged"/> event.
        /// </summary>
        /// <remarks>
        /// Raises this instance's <see cref="IsCheckedChanged" /> event.
        /// </remarks>
        protected virtual void OnIsCheckedChanged()
        {
            this.IsCheckedChanged.Raise(this);
        }

        /// <summary>
        /// Gets or sets whether this radio button is checked.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                this.VerifyThreadAccess();

                if (value != this.isChecked)
                {
                    // Clear check on any sibling radio buttons of this one
                    if (value)
                    {
                        var parent = this.Parent;

                        if (parent is not null)
                        {
                            foreach (Control control in parent.Controls)
                            {
                                if (control is Direct2DRadioButtonBase rb)
                                {
                                    // Clearing a sibling cannot cascade, because the setter only
                                    // walks siblings when the new value is true.
                                    rb.IsChecked = false;
                                    // The loop also reaches this control, so its TabStop is
                                    // cleared here and restored below.
                                    rb.TabStop = false;
                                }
                            }
                        }
                    }

                    this.isChecked = value;
                    // This must run after the sibling loop, or the loop would leave this button
                    // out of the tab order.
                    this.TabStop = true;
                    this.OnIsCheckedChanged();
                    // The check mark is part of the visual state, so it is recomputed right away
                    // instead of waiting for the timer.
                    this.PerformVisualStateChange(calledFromTimer: false);
                }
            }
        }

        protected RadioButtonState State
        {
            get => this.state;
            private set
            {
                // The button is repainted and OnStateChanged runs only when the state actually
                // changes.
                if (value != this.state)
                {
                    this.state = value;
                    this.OnStateChanged();
                    this.Invalidate();
                }
            }
        }

        protected virtual void OnStateChanged()
        {
        }

        /// <summary>
        /// This method checks this radio button when it gets focus, and unchecks all others in the group.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            // Moving focus onto a button, for example with Tab, checks it and unchecks its
            // siblings.
            this.IsChecked = true;
            base.OnEnter(e);
        }

        /// <summary>
        /// Processes a dialog box access key.  Will switch focus.
        /// </summary>
        /// <param name="charCode">Pressed character key.</param>
        /// <returns>A System.Boolean.</returns>
        protected override bool ProcessMnemonic(char charCode)
        {
            // A hidden or disabled button never handles its access key.
            if (!this.CanSelect)
            {
                return false;
            }

            if (!IsMnemonic(charCode, this.Text))
            {
                return false;
            }

            var parent = this.Parent;

            if (parent is not null)
            {
                var radioButtons = from rb in parent.Controls.OfType<Direct2DRadioButtonBase>()
                                   where IsMnemonic(charCode, rb.Text)
                                   orderby rb.TabIndex
                                   select rb;

                int ourIndex = radioButtons.IndexOf(this);
                bool anyChecked = radioButtons.Where(rb => rb.IsChecked).Any();

                // If it's the first in the radio button group, focus it
                // since no others have it checked.
                if (ourIndex == 0 && !anyChecked)
                {
                    // With nothing checked yet, the first button in tab order only takes focus.
                    // Entering it then checks it through OnEnter.
                    this.Focus();
                    return true;
                }

                // If the next one in the index has it checked, focus it,
                // rather than checking it.
                int nextChecked = radioButtons.FirstIndexWhere(rb => rb.IsChecked);
                int count = radioButtons.Count();
                // When a mnemonic is shared, focus cycles to the button after the checked one. For
                // example, with three buttons ordered by TabIndex and the third one checked, (2 +
                // 1) % 3 = 0, so the first button takes focus.
                if (ourIndex == (nextChecked + 1) % count)
                {
                    this.Focus();
                    return true;
                }
            }

            // Any other case is left to the base mnemonic handling.
            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Handles the System.Windows.Forms.Control.Click event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            this.OnClick();
            base.OnClick(e);
        }

        /// <summary>
        /// An override which verifies that one radio button and no others in its parent are checked.
        /// this.IsChecked should always be set after calling this method.
        /// </summary>
        private void OnClick()
        {
            Control parent = this.Parent;

            if (parent is not null)
            {
                // Every sibling, including this one, is cleared first, so at most one ends up
                // checked once the line below runs.
                foreach (var rb in parent.Controls.OfType<Direct2DRadioButtonBase>())
                {
                    rb.IsChecked = false;
                }
            }

            this.IsChecked = true;
        }

        protected override void OnRenderButton(
            Direct2D1.IDrawingContext dc,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // The drawing uses the state from the latest UpdateState, not the raw IsChecked value.
            this.OnRenderRadioButton(dc, this.state, drawFocusCues, drawKeyboardCues);
        }

        protected override bool UpdateState()
        {
            var previousState = this.state;

            if (!this.Enabled)
            {
                // The disabled look wins over the pressed and hover looks.
                this.State = this.isChecked ? RadioButtonState.CheckedDisabled : RadioButtonState.UncheckedDisabled;
            }
            else if (this.IsPressing && this.ContainsMouseCursor)
            {
                // A press only looks pressed while the cursor is over the button. Dragging out
                // falls back to the hover or normal look.
                this.State = this.isChecked ? RadioButtonState.CheckedPressed : RadioButtonState.UncheckedPressed;
            }
            else if (this.IsHovering)
            {
                this.State = this.isChecked ? RadioButtonState.CheckedHot : RadioButtonState.UncheckedHot;
            }
            else
            {
                this.State = this.isChecked ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;
            }

            // A change in focus alone also counts, so the focus cue is redrawn even when the state
            // is unchanged.
            bool renderingChange = (previousState != this.state) || (this.previousFocus != this.Focused);
            // This is updated on every call, so each change in focus is reported only once.
            this.previousFocus = this.Focused;

            return renderingChange;
        }

        protected abstract void OnRenderRadioButton(
            Direct2D1.IDrawingContext dc,
            RadioButtonState radioButtonState,
            bool drawFocusCues,
            bool drawKeyboardCues);
    }
}
