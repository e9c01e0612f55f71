/*
 * Abstract push-button layer that implements IButtonControl and turns enabled, pointer and default
 * status into a PdnPushButtonState, which it hands to the subclass's OnPaintPushButton. Each state
 * change also sets the animation duration, looked up through the subclass's visual style element.
 * When styling and client-area animation are on and the new state is a default state, a timer
 * fires after the animation and re-evaluates the state, which alternates Default and
 * DefaultAnimate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PaintDotNet.Controls
{
    internal abstract class PdnPushButtonBase
        : PdnButtonBase,
        IButtonControl
    {
        #region IButtonControl Implementation
        private DialogResult dialogResult;
        private bool isDefault;
        /// <see cref="IButtonControl.DialogResult"/>
        public DialogResult DialogResult
        {
            get
            {
                return this.dialogResult;
            }

            set
            {
                // Only a real change stores the value and raises DialogResultChanged.
                if (this.dialogResult != value)
                {
                    this.dialogResult = value;
                    OnDialogResultChanged();
                }
            }
        }

        /// <see cref="IButtonControl.IsDefault"/>
        public bool IsDefault
        {
            get
            {
                return isDefault;
            }
        }

        /// <see cref="IButtonControl.NotifyDefault(bool)"/>
        public void NotifyDefault(
            bool value)
        {
            // A change in default status raises IsDefaultChanged and recomputes the visual state,
            // moving the button into or out of the default states.
            if (isDefault != value)
            {
                isDefault = value;
                OnIsDefaultChanged();
                this.UpdateVisualState();
            }
        }

        /// <see cref="ButtonBase.ProcessMnemonic(char)"/>
        protected override bool ProcessMnemonic(
            char charCode)
        {
            // Clicks when the button can be selected and the character matches its & mnemonic, and
            // reports the key handled. Otherwise the base handler runs, and its result is returned.
            if (this.CanSelect && Control.IsMnemonic(charCode, this.Text))
            {
                PerformClick();
                return true;
            }

            return base.ProcessMnemonic(charCode);
        }
        #endregion

        #region Events
        /// <summary>
        /// Created the first time a default state is entered with animation enabled, then reused;
        /// it is disposed along with the control.
        /// </summary>
        private Timer? transitionCompletionTimer;

        public event EventHandler? DialogResultChanged;
        protected virtual void OnDialogResultChanged()
        {
            DialogResultChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler? IsDefaultChanged;
        protected virtual void OnIsDefaultChanged()
        {
            IsDefaultChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Constructor & Destructor

        public PdnPushButtonBase()
        {
        }

        /// <see cref="PdnControl.OnDispose(bool)"/>
        protected override void OnDispose(
            bool disposing)
        {
            // Only managed disposal touches the timer; base disposal runs in both cases.
            if (disposing && transitionCompletionTimer is not null)
            {
                transitionCompletionTimer.Enabled = false;
                transitionCompletionTimer.Tick -= this.AnimatedTransitionCompleted;
                transitionCompletionTimer.Dispose();
                transitionCompletionTimer = null;
            }

            base.OnDispose(disposing);
        }
        #endregion

        #region Visual State
        private PdnPushButtonState state = PdnPushButtonState.Normal;
        /// <see cref="PdnButtonBase.UpdateVisualState"/>
        protected override bool UpdateVisualState()
        {
            // Priority order is Disabled, then Pressed (only while pressing with the cursor
            // inside), then Hot, then Default or Normal. Pressing with the cursor outside and not
            // hovering falls through to the idle states.
            PdnPushButtonState oldState = state;

            if (!this.Enabled)
            {
                state = PdnPushButtonState.Disabled;
            }
            else
            {
                if (IsPressing && ContainsMouseCursor)
                {
                    state = PdnPushButtonState.Pressed;
                }
                else if (IsHovering)
                {
                    state = PdnPushButtonState.Hot;
                }
                else
                {
                    if (this.IsDefault)
                    {
                        // While the button is default and idle, each re-evaluation alternates
                        // states: Default becomes DefaultAnimate and DefaultAnimate becomes
                        // Default.
                        state = (oldState == PdnPushButtonState.Default) ? PdnPushButtonState.DefaultAnimate : PdnPushButtonState.Default;
                    }
                    else
                    {
                        state = PdnPushButtonState.Normal;
                    }
                }
            }

            bool didUpdate = !(oldState == state);

            if (didUpdate)
            {
                // The duration is computed from the old and new states before the timer is armed,
                // because the interval depends on it.
                this.AnimationDurationMs = this.GetAnimationDuration(oldState, state);

                if (UseVisualStyling)
                {
                    if (state == PdnPushButtonState.Default || state == PdnPushButtonState.DefaultAnimate)
                    {
                        if (UI.SystemParameters.ClientAreaAnimation)
                        {
                            if (transitionCompletionTimer is null)
                            {
                                transitionCompletionTimer = new Timer();
                                transitionCompletionTimer.Tick += this.AnimatedTransitionCompleted;
                            }

                            // Interval is the animation length plus 50 ms, so 250 ms gives 300 and
                            // a zero-length transition still waits 50.
                            transitionCompletionTimer.Interval = this.AnimationDurationMs + 50;
                            transitionCompletionTimer.Enabled = true;
                        }
                    }
                }
            }

            return didUpdate;
        }
        #endregion

        #region Drawing
        protected abstract VisualStyleElement VisualStyleElement
        {
            get;
        }

        /// <see cref="PdnButtonBase.OnPaintButton(IDeviceContext, bool, bool)"/>
        protected sealed override void OnPaintButton(
            IDeviceContext dc,
            bool drawFocusCues,
            bool drawKeyboardCues)
        {
            // Passes the state from the last UpdateVisualState so painting matches it.
            this.OnPaintPushButton(
                dc,
                state,
                drawFocusCues,
                drawKeyboardCues);
        }

        /// <see cref="PdnButtonBase.OnPaintButton(IDeviceContext, bool, bool)"/>
        protected abstract void OnPaintPushButton(
            IDeviceContext dc,
            PdnPushButtonState buttonState,
            bool drawFocusCues,
            bool drawKeyboardCues);
        #endregion

        #region Animation
        /// <summary>
        /// Invoked when an animated button state transition completes. This is mostly so we can change
        /// a 'fake' state into a 'real' one after the animation is done (DefaultAnimate).
        /// </summary>
        private void AnimatedTransitionCompleted(object sender, EventArgs e)
        {
            if (transitionCompletionTimer is not null)
            {
                // Each tick disables the timer, stops animations and re-runs UpdateVisualState,
                // which may arm it again for the next Default/DefaultAnimate swap; the repaint
                // then shows the new state.
                transitionCompletionTimer.Enabled = false;
                StopAnimations();
                UpdateVisualState();
                Invalidate();
            }
        }

        protected virtual int GetAnimationDuration(
            PdnPushButtonState fromState,
            PdnPushButtonState toState)
        {
            int durationMs = 0;

            if (UseVisualStyling)
            {
                try
                {
                    VisualStyleRenderer hwnd        = VisualStyling.VisualStyleRendererUtil.GetRenderer(this.VisualStyleElement);

                    // DefaultAnimate is looked up as Default, and a resulting Default-to-Default
                    // pair becomes Default-to-DefaultAnimate. So both directions of the swap use
                    // the Default-to-DefaultAnimate duration.
                    if (fromState == PdnPushButtonState.DefaultAnimate)
                    {
                        fromState = PdnPushButtonState.Default;

                        if (toState == PdnPushButtonState.Default)
                        {
                            toState = PdnPushButtonState.DefaultAnimate;
                        }
                    }

                    durationMs = VisualStyling.VisualStyleRendererUtil.GetStateTransitionDurationMs(hwnd, (int)fromState, (int)toState);
                }
                catch (Exception ex)
                {
                    // Critical exceptions propagate; any other failure, like disabled styling,
                    // means no animation (0 ms).
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }

                    durationMs = 0;
                }
            }

            return durationMs;
        }
        #endregion
    }
}
