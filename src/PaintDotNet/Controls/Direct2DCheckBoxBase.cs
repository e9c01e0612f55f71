/*
 * A checkbox control drawn through Direct2D, built on a button base: it keeps a checked flag and
 * folds it together with enabled, pressed and hover conditions into one of eight CheckBoxState
 * values. Clicks and matching mnemonics toggle the flag, raise IsCheckedChanged and then request a
 * visual state change. A subclass does the drawing in OnRenderCheckBox, which receives the current
 * State.
 */
using System;
using System.Windows.Forms.VisualStyles;
using PaintDotNet.Direct2D1;

namespace PaintDotNet.Controls;

internal abstract class Direct2DCheckBoxBase
    : Direct2DButtonBase
{
    private bool isChecked;
    private CheckBoxState state = CheckBoxState.UncheckedNormal;
    private bool previousFocus;

    protected Direct2DCheckBoxBase()
    {
    }

    public bool IsChecked
    {
        get => this.isChecked;

        set
        {
            this.VerifyThreadAccess();

            // Assigning the current value does nothing, so no event fires and no redraw happens.
            if (value != this.isChecked)
            {
                this.isChecked = value;
                // The event fires before the visual state is refreshed, so handlers see the new
                // IsChecked while State may still hold the old value.
                this.OnIsCheckedChanged();
                this.PerformVisualStateChange(false);
            }
        }
    }

    public event EventHandler? IsCheckedChanged;
    protected virtual void OnIsCheckedChanged() => this.IsCheckedChanged.Raise(this);

    protected CheckBoxState State
    {
        get => this.state;

        private set
        {
            if (value != this.state)
            {
                this.state = value;
                this.OnStateChanged();

                // Only a real change repaints, and OnStateChanged runs before the invalidation.
                this.Invalidate();
            }
        }
    }

    protected virtual void OnStateChanged()
    {
    }

    protected override void OnClick(EventArgs e)
    {
        // The toggle happens before base.OnClick, so Click handlers already see the flipped value.
        this.OnClick();
        base.OnClick(e);
    }

    private void OnClick()
    {
        this.Focus();
        this.IsChecked = !this.IsChecked;
    }

    protected override bool ProcessMnemonic(char charCode)
    {
        if (this.CanSelect)
        {
            if (IsMnemonic(charCode, this.Text))
            {
                this.PerformClick();
                return true;
            }
        }

        return base.ProcessMnemonic(charCode);
    }

    protected override void OnRenderButton(
        IDrawingContext dc,
        bool drawFocusCues,
        bool drawKeyboardCues)
    {
        this.OnRenderCheckBox(
            dc,
            this.state,
            drawFocusCues,
            drawKeyboardCues);
    }

    protected abstract void OnRenderCheckBox(
        IDrawingContext dc,
        CheckBoxState checkBoxState,
        bool drawFocusCues,
        bool drawKeyboardCues);

    protected override bool UpdateState()
    {
        var previousState = this.state;

        // Order sets priority: disabled, then pressed with the cursor inside, then hover, then
        // normal. A press dragged outside the control falls through to hot or normal.
        if (!this.Enabled)
        {
            this.State = this.isChecked
                ? CheckBoxState.CheckedDisabled
                : CheckBoxState.UncheckedDisabled;
        }
        else if (this.IsPressing && this.ContainsMouseCursor)
        {
            this.State = this.isChecked
                ? CheckBoxState.CheckedPressed
                : CheckBoxState.UncheckedPressed;
        }
        else if (this.IsHovering)
        {
            this.State = this.isChecked
                ? CheckBoxState.CheckedHot
                : CheckBoxState.UncheckedHot;
        }
        else
        {
            this.State = this.isChecked
                ? CheckBoxState.CheckedNormal
                : CheckBoxState.UncheckedNormal;
        }

        // True if State changed or focus changed since the last call; for example, focusing an
        // unchanged box still returns true.
        var result =
            previousState != this.state ||
            this.previousFocus != this.Focused;

        this.previousFocus = this.Focused;

        return result;
    }
}
