/*
 * Base for Direct2D-drawn push buttons that tracks a visual state and implements the WinForms
 * IButtonControl contract. UpdateState derives the state from the enabled, pressing, hover and
 * default flags in a fixed priority order; a state change calls OnStateChanged and invalidates,
 * and painting hands the current state to the subclass's OnPaintPushButton. Default-button status
 * and DialogResult are stored here with change events, and a matching mnemonic clicks the button.
 */
using PaintDotNet;
using PaintDotNet.Direct2D1;
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PaintDotNet.Controls
{
    internal abstract class Direct2DPushButtonBase
        : Direct2DButtonBase
        , IButtonControl
    {
        protected abstract VisualStyleElement VisualStyleElement { get; }

        public Direct2DPushButtonBase()
        {
        }

        private PdnPushButtonState state = PdnPushButtonState.Normal;
        protected PdnPushButtonState State
        {
            get
            {
                return this.state;
            }

            // Only UpdateState sets this; an unchanged value skips both the hook and the repaint.
            private set
            {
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

        private DialogResult dialogResult;
        public event EventHandler DialogResultChanged;
        protected virtual void OnDialogResultChanged()
        {
            this.DialogResultChanged.Raise(this);
        }
        public DialogResult DialogResult
        {
            get
            {
                return this.dialogResult;
            }

            set
            {
                if (this.dialogResult != value)
                {
                    this.dialogResult = value;
                    this.OnDialogResultChanged();
                }
            }
        }

        private bool isDefault = false;
        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }
        }

        public event EventHandler IsDefaultChanged;
        protected virtual void OnIsDefaultChanged()
        {
            this.IsDefaultChanged.Raise(this);
        }

        /// <summary>
        /// Called through IButtonControl when the form makes this button its default or stops doing
        /// so; the state is recomputed so an idle button can switch between Default and Normal.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            if (this.isDefault != value)
            {
                this.isDefault = value;
                this.OnIsDefaultChanged();
                this.UpdateState();
            }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            if (this.CanSelect && IsMnemonic(charCode, this.Text))
            {
                // A matching mnemonic clicks the button and reports the key handled; otherwise the
                // base result is returned.
                this.PerformClick();
                return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Checks run from highest priority down: Disabled beats everything, Pressed needs both a
        /// press in progress and the cursor inside the button, then Hot, then Default, else Normal;
        /// a hovered default button therefore shows Hot.
        /// </summary>
        protected override bool UpdateState()
        {
            // Saved first because assigning State below overwrites the field, and the return value
            // reports whether it changed.
            var oldState = this.state;

            if (!this.Enabled)
            {
                this.State = PdnPushButtonState.Disabled;
            }
            else if (this.IsPressing && this.ContainsMouseCursor)
            {
                // A press whose cursor has been dragged outside the button falls through to the
                // Hot, Default or Normal checks.
                this.State = PdnPushButtonState.Pressed;
            }
            else if (this.IsHovering)
            {
                this.State = PdnPushButtonState.Hot;
            }
            else if (this.IsDefault)
            {
                // A default button that is not hovered or pressed stays in the Default state.
                this.State = PdnPushButtonState.Default;
            }
            else
            {
                this.State = PdnPushButtonState.Normal;
            }

            return oldState != this.state;
        }

        protected abstract void OnPaintPushButton(IDrawingContext dc, PdnPushButtonState buttonState, bool drawFocusCues, bool drawKeyboardCues);

        /// <summary>
        /// Sealed so every subclass paints through OnPaintPushButton, which receives the state last
        /// computed by UpdateState.
        /// </summary>
        protected sealed override void OnRenderButton(IDrawingContext dc, bool drawFocusCues, bool drawKeyboardCues)
        {
            this.OnPaintPushButton(dc, this.state, drawFocusCues, drawKeyboardCues);
        }
    }
}
