/*
 * Base for push buttons that keeps a DialogResult, tracks whether the button is the form's default
 * through IButtonControl, and clicks itself on a matching mnemonic. UpdateVisualState picks a
 * PdnPushButtonState from Enabled, pressing, hover and default status, and OnPaintButton hands
 * that state to the subclass's OnPaintPushButton. On each state change, the transition duration is
 * read from the visual style. While the button is the default and client-area animation is on, a
 * timer fires after that duration to stop animations and evaluate the state again, which swaps
 * Default and DefaultAnimate.
 */
using PaintDotNet.Collections;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.DirectWrite;
using PaintDotNet.Imaging;
using PaintDotNet.Windows;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using PaintDotNet.Gdi;
using PaintDotNet.Resources;
using PaintDotNet.UI;
using PaintDotNet.UI.Media;
using PaintDotNet.VisualStyling;
using DialogResult = System.Windows.Forms.DialogResult;

namespace PaintDotNet.Controls
{
    internal abstract class PdnPushButtonBase
        : PdnButtonBase,
        IButtonControl
    {
        private DialogResult dialogResult = DialogResult.None;
        private bool isDefault = false;
        private PdnPushButtonState state = PdnPushButtonState.Normal;
        /// <summary>
        /// Created on the first change into a default state while client-area animation is on;
        /// unhooked and disposed in OnDispose.
        /// </summary>
        private Timer? transitionCompletionTimer;

        public PdnPushButtonBase()
            : base()
        {
        }

        protected override void OnDispose(bool disposing)
        {
            if (disposing && this.transitionCompletionTimer is not null)
            {
                // The timer is stopped and its handler removed before disposal, so no Tick reaches
                // this control afterward.
                this.transitionCompletionTimer.Enabled = false;
                this.transitionCompletionTimer.Tick -= AnimatedTransitionCompleted;
                this.transitionCompletionTimer.Dispose();
                this.transitionCompletionTimer = null;
            }

            base.OnDispose(disposing);
        }

        public event EventHandler? DialogResultChanged;
        protected virtual void OnDialogResultChanged()
        {
            DialogResultChanged.Raise(this);
        }

        public DialogResult DialogResult
        {
            get
            {
                return this.dialogResult;
            }

            set
            {
                // The change event is raised only when the value actually changes.
                if (this.dialogResult != value)
                {
                    this.dialogResult = value;
                    OnDialogResultChanged();
                }
            }
        }

        public Boolean IsDefault
        {
            get
            {
                return this.isDefault;
            }
        }

        public event EventHandler? IsDefaultChanged;
        protected virtual void OnIsDefaultChanged()
        {
            IsDefaultChanged.Raise(this);
        }

        /// <summary>
        /// The IButtonControl member that sets default status; a change raises IsDefaultChanged and
        /// recomputes the visual state.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            if (this.isDefault != value)
            {
                this.isDefault = value;
                OnIsDefaultChanged();
                UpdateVisualState();
            }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // Clicks on a matching mnemonic and reports it handled; otherwise defers to the base.
            if (CanSelect && Control.IsMnemonic(charCode, Text))
            {
                PerformClick();
                return true;
            }

            return base.ProcessMnemonic(charCode);
        }

        protected abstract VisualStyleElement VisualStyleElement { get; }

        protected override bool UpdateVisualState()
        {
            // Priority order: Disabled, then Pressed (only while the cursor is inside), then Hot,
            // then the default states, then Normal.
            PdnPushButtonState oldState = this.state;

            if (!Enabled)
            {
                this.state = PdnPushButtonState.Disabled;
            }
            
            else if (IsPressing && ContainsMouseCursor)
            {
                this.state = PdnPushButtonState.Pressed;
            }
           
            else if (IsHovering)
            {
                this.state = PdnPushButtonState.Hot;
            }
           
            else if (IsDefault)
            {
                // While the button stays the default, each evaluation swaps Default and
                // DefaultAnimate, so every call counts as a change and arms the timer again.
                this.state = oldState == PdnPushButtonState.Default
                    ? PdnPushButtonState.DefaultAnimate
                    : PdnPushButtonState.Default;
            }
           
            else
            {
                this.state = PdnPushButtonState.Normal;
            }

            bool changed = oldState != this.state;

            if (changed)
            {
                AnimationDurationMs = GetAnimationDuration(oldState, this.state);

                if (UseVisualStyling)
                {
                    if (this.state == PdnPushButtonState.Default || this.state == PdnPushButtonState.DefaultAnimate)
                    {
                        if (SystemParameters.ClientAreaAnimation)
                        {
                            if (this.transitionCompletionTimer is null)
                            {
                                this.transitionCompletionTimer = new Timer();
                                this.transitionCompletionTimer.Tick += AnimatedTransitionCompleted;
                            }

                            // The interval is the transition time plus 50 ms, so a zero duration
                            // still gives a 50 ms interval.
                            this.transitionCompletionTimer.Interval = this.AnimationDurationMs + 50;
                            this.transitionCompletionTimer.Enabled = true;
                        }
                    }
                }
            }

            return changed;
        }

        private void AnimatedTransitionCompleted(object? sender, EventArgs e)
        {
            // The null check covers a Tick that arrives after OnDispose has cleared the timer.
            if (this.transitionCompletionTimer is not null)
            {
                this.transitionCompletionTimer.Enabled = false;
                StopAnimations();
                UpdateVisualState();
                Invalidate();
            }
        }

        protected virtual int GetAnimationDuration(PdnPushButtonState fromState, PdnPushButtonState toState)
        {
            int durationMs = 0;

            if (UseVisualStyling)
            {
                try
                {
                    var renderer = VisualStyleRendererUtil.GetRenderer(VisualStyleElement);

                    // DefaultAnimate to Default is looked up as Default to DefaultAnimate, so both
                    // directions of the swap use the same duration; DefaultAnimate to Hot is
                    // looked up as Default to Hot.
                    if (fromState == PdnPushButtonState.DefaultAnimate)
                    {
                        fromState = PdnPushButtonState.Default;

                        if (toState == PdnPushButtonState.Default)
                        {
                            toState = PdnPushButtonState.DefaultAnimate;
                        }
                    }

                    durationMs = VisualStyleRendererUtil.GetStateTransitionDurationMs(renderer, (int)fromState, (int)toState);
                }
                catch (Exception ex)
                {
                    // Critical exceptions are rethrown; any other failure to read the duration
                    // gives 0.
                    if (ex.IsCriticalException())
                    {
                        throw;
                    }

                    durationMs = 0;
                }
            }

            return durationMs;
        }

        /// <summary>
        /// Sealed, so subclasses paint only through OnPaintPushButton, which receives the state
        /// last set by UpdateVisualState.
        /// </summary>
        protected override sealed void OnPaintButton(IDeviceContext dc, bool drawFocusCues, bool drawKeyboardCues)
        {
            OnPaintPushButton(dc, this.state, drawFocusCues, drawKeyboardCues);
        }

        protected abstract void OnPaintPushButton(
            IDeviceContext dc,
            PdnPushButtonState buttonState,
            bool drawFocusCues,
            bool drawKeyboardCues);
    }
}
