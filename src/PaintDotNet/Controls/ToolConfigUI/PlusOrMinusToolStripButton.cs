/*
 * A toolbar button that nudges a float setting by a fixed step when clicked, and keeps nudging it
 * while the mouse button is held, like keyboard auto-repeat. Mouse down applies one step and
 * starts a timer at the system keyboard delay. Each tick applies another step and switches the
 * interval to the keyboard repeat rate. Releasing the mouse, leaving the button, changing owner,
 * or becoming hidden, unavailable or disabled stops the timer.
 */
using PaintDotNet.Resources;
using PaintDotNet.Settings;
using PaintDotNet.UI;
using System;
using System.Windows.Forms;

namespace PaintDotNet.Controls.ToolConfigUI
{
    internal sealed class PlusOrMinusToolStripButton
        : PdnToolStripButton
    {
        private readonly FloatSetting setting;
        private Timer repeatTimer;

        public PlusOrMinusToolStripButton(
            FloatSetting setting,
            float delta)
        {
            this.setting = setting;
            Delta = delta;

            Timer repeatTimer = new Timer();
            EventHandler repeatTimerTickHandler = null;
            // The tick handler holds the button only weakly, so the timer does not keep it alive.
            // Once the button has been collected, the next tick stops, unhooks and disposes the
            // timer.
            WeakReference<PlusOrMinusToolStripButton> weakThis = new(this);
            repeatTimerTickHandler = (sender, e) =>
            {
                if (weakThis.TryGetTarget(out PlusOrMinusToolStripButton? tool))
                {
                    tool.OnRepeatTimerTick(sender, e);
                }
                else
                {
                    repeatTimer.Enabled = false;
                    repeatTimer.Tick -= repeatTimerTickHandler;
                    repeatTimer.Dispose();
                }
            };

            repeatTimer.Tick += repeatTimerTickHandler;
            this.repeatTimer = repeatTimer;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DisposableUtil.Free(ref this.repeatTimer, disposing);
        }

        private float delta;
        public float Delta
        {
            get
            {
                return this.delta;
            }

            set
            {
                // Zero, NaN and infinite steps are rejected. The field starts at zero, so the
                // first valid value always sets the icon.
                if (value == 0 || !float.IsFinite(value))
                {
                    throw new ArgumentOutOfRangeException(nameof(value), $"{value} is not a valid value");
                }
                else if (value != this.delta)
                {
                    this.delta = value;
                    // The sign picks the icon: a negative step shows minus, a positive step shows
                    // plus.
                    this.Image = (value < 0) ? UIImageResource.Get("Icons.MinusButtonIcon").ScaledImage : UIImageResource.Get("Icons.PlusButtonIcon").ScaledImage;
                }
            }
        }

        protected override void OnOwnerChanged(EventArgs e)
        {
            this.repeatTimer.Enabled = false;
            base.OnOwnerChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!this.Visible)
            {
                this.repeatTimer.Enabled = false;
            }

            base.OnVisibleChanged(e);
        }

        protected override void OnAvailableChanged(EventArgs e)
        {
            if (!this.Available)
            {
                this.repeatTimer.Enabled = false;
            }

            base.OnAvailableChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!this.Enabled)
            {
                this.repeatTimer.Enabled = false;
            }

            base.OnEnabledChanged(e);
        }

        private void OnRepeatTimerTick(object? sender, EventArgs e)
        {
            AddToValue(this.delta);
            // Max keeps the divisor at least 1, so the interval never exceeds 1000 ms. For
            // example, a rate of 30 Hz gives (int)(1000/30) = 33 ms.
            this.repeatTimer.Interval = (int)(1000.0 / (Math.Max(1.0, SystemParameters.KeyboardSpeedHz)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            AddToValue(this.delta);
            // The first repeat waits the longer keyboard delay; later ticks shorten the interval.
            this.repeatTimer.Interval = SystemParameters.KeyboardDelayMs;
            this.repeatTimer.Enabled = true;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            this.repeatTimer.Enabled = false;
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            this.repeatTimer.Enabled = false;
            base.OnMouseLeave(e);
        }

        private void AddToValue(float delta)
        {
            // Holding Shift multiplies the step by five, so a step of 0.1 becomes 0.5.
            float effectiveDelta = (Control.ModifierKeys & Keys.Shift) == 0 ? delta : delta * 5;
            // The result is rounded to two decimals, with halves rounded away from zero. For
            // example, 1.234 + 0.1 = 1.334, times 100 is 133.4, which rounds to 133 and gives
            // 1.33.
            float newValue = MathF.Round((this.setting.Value + effectiveDelta) * 100f, MidpointRounding.AwayFromZero) / 100f;
            // Clamping comes after rounding, so the stored value always stays within the setting's
            // range.
            newValue = Math.Clamp(newValue, setting.MinValue, setting.MaxValue);
            setting.Value = (float)newValue;
        }
    }
}
