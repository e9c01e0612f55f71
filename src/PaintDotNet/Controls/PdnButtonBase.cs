/*
 * Base class for buttons painted through a GDI buffered animation control; subclasses draw in
 * OnPaintButton and may override UpdateVisualState. Mouse, Space key, focus, enabled and visible
 * events update the pressing and hovering state and then call PerformVisualStateChange to repaint.
 * In click-repeat mode a click fires on press, and a WinForms timer first waits the keyboard delay
 * and then repeats clicks at the keyboard repeat rate until the press ends. In normal mode the
 * click comes on mouse click or Space release.
 */
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using PaintDotNet.VisualStyling;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace PaintDotNet.Controls;

internal abstract class PdnButtonBase
    : PaintDotNet.Gdi.GdiBufferedAnimationControl
{
    /// <summary>
    /// Owns the repeat timer, so freeing the container also disposes the timer.
    /// </summary>
    private System.ComponentModel.Container? components;

    protected abstract void OnPaintButton(IDeviceContext dc, bool drawFocusCues, bool drawKeyboardCues);

    private bool isPressing = false;
    private bool isHovering = false;
    private bool isClickRepeatEnabled = false;
    private Timer? clickRepeatMetronome;

    protected PdnButtonBase()
    {
        this.components = new System.ComponentModel.Container();
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.Selectable, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.SetStyle(ControlStyles.StandardDoubleClick, false);
        this.AccessibleRole = AccessibleRole.PushButton;
        this.Name = "PdnButtonBase";
        this.TabStop = true;
        this.AnimationDurationMs = 0;
    }

    /// <summary>
    /// The timer is stopped only on explicit dispose, before the container that owns it is freed.
    /// </summary>
    protected override void OnDispose(bool disposing)
    {
        if (disposing)
        {
            StopClickRepeatMetronome();
        }

        DisposableUtil.Free(ref this.components, disposing);
        base.OnDispose(disposing);
    }

    protected bool IsPressing
    {
        get => this.isPressing;
        // Acts only on a change: pressing while click-repeat is on starts the timer, and any other
        // change stops it.
        private set
        {
            this.VerifyAccess();

            if (value != this.isPressing)
            {
                this.isPressing = value;

                if (value && IsClickRepeatEnabled)
                {
                    StartClickRepeatMetronome();
                }
                else
                {
                    StopClickRepeatMetronome();
                }
            }
        }
    }

    protected bool IsHovering
    {
        get => this.isHovering;
        private set
        {
            this.VerifyAccess();
            this.isHovering = value;
        }
    }

    public bool IsClickRepeatEnabled
    {
        get => this.isClickRepeatEnabled;

        // Turning repeat on does not start the timer during a press already under way; it applies
        // from the next press.
        set
        {
            this.VerifyAccess();

            if (value != this.isClickRepeatEnabled)
            {
                this.isClickRepeatEnabled = value;

                if (!value)
                {
                    StopClickRepeatMetronome();
                }

                // Toggle ControlStyles.StandardClick so that button works w/ either
                // regular or click-repeat.
                SetStyle(ControlStyles.StandardClick, !isClickRepeatEnabled);
                // StandardClick is off in repeat mode, so Windows Forms raises no Click of its own
                // and the only clicks come from PerformClick.
                this.UpdateStyles();
            }
        }
    }

    /// <summary>
    /// The timer is created lazily; if it is already running, its interval is left alone so the
    /// initial delay is not restarted.
    /// </summary>
    private void StartClickRepeatMetronome()
    {
        VerifyAccess();

        if (clickRepeatMetronome is null)
        {
            this.clickRepeatMetronome = new System.Windows.Forms.Timer(this.components);
            this.clickRepeatMetronome.Tick += this.OnClickRepeateMetronomeTick;
        }

        if (!this.clickRepeatMetronome.Enabled)
        {
            // The first tick waits the keyboard delay; the tick handler then switches to the
            // faster repeat interval.
            this.clickRepeatMetronome.Interval = SystemParameters.KeyboardDelayMs;
            this.clickRepeatMetronome.Start();
        }
    }

    private void StopClickRepeatMetronome()
    {
        VerifyAccess();
        this.clickRepeatMetronome?.Stop();
    }

    private void OnClickRepeateMetronomeTick(object? sender, EventArgs e)
    {
        // Guards against a tick that arrives after disposal or after the timer was stopped.
        if (this.IsDisposed || this.clickRepeatMetronome is null || !this.clickRepeatMetronome.Enabled)
        {
            return;
        }

        this.PerformClick();

        // Converts the repeat rate to a period, e.g. 30 Hz gives 1000 / 30 = 33.3, rounded to 33
        // ms; 2.5 Hz gives 400 ms.
        int interval = (int)Math.Round(1000.0 / SystemParameters.KeyboardSpeedHz, MidpointRounding.AwayFromZero);
        this.clickRepeatMetronome.Interval = interval;
    }

    protected bool UseVisualStyling
    {
        get
        {
            return
                ThemeConfig.EffectiveTheme == PdnTheme.Windows11 &&
                VisualStyleInformation.IsEnabledByUser;
        }
    }

    public void PerformClick()
    {
        this.OnClick(EventArgs.Empty);
    }

    protected bool ContainsMouseCursor
    {
        get
        {
            // MousePosition is in screen coordinates, so the client rectangle is converted to
            // screen space before the test.
            Point clientCursorPos = Control.MousePosition;
            return RectangleToScreen(this.ClientRectangle).Contains(clientCursorPos);
        }
    }

    protected override void OnGdiPaintFrame(PaintDotNet.Gdi.IGdiPaintContext ctx)
    {
        // The focus rectangle is drawn only when focus cues are shown and this control has focus.
        bool drawFocusCues = this.ShowFocusCues && this.Focused;
        bool drawKeyboardCues = this.ShowKeyboardCues;
        this.OnPaintButton(ctx, drawFocusCues, drawKeyboardCues);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        // Clears the press so a disabled button does not stay pressed or keep repeating.
        if (!base.Enabled)
        {
            IsPressing = false;
        }

        base.OnEnabledChanged(e);
        PerformVisualStateChange(true);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        if (!base.Visible)
        {
            IsPressing = false;
        }

        base.OnVisibleChanged(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        IsHovering = true;
        PerformVisualStateChange(false);
        base.OnMouseEnter(e);
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        IsPressing = true;
        PerformVisualStateChange(false);
        base.OnMouseDown(mevent);

        // In repeat mode the first click fires at once on press; the timer supplies the later
        // ones.
        if (IsClickRepeatEnabled)
        {
            this.PerformClick();
        }
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        // In repeat mode MouseClick is not raised, so its handlers do not fire as well as the
        // repeated clicks.
        if (!IsClickRepeatEnabled)
        {
            base.OnMouseClick(e);
        }
    }

    protected override void OnMouseMove(MouseEventArgs mevent)
    {
        PerformVisualStateChange(false);
        base.OnMouseMove(mevent);
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        // Releasing the mouse ends the press and stops any repeating.
        IsPressing = false;
        PerformVisualStateChange(true);
        base.OnMouseUp(mevent);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        IsHovering = false;
        PerformVisualStateChange(false);
        base.OnMouseLeave(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        PerformVisualStateChange(false);
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        // Losing focus ends a press, such as one started by holding Space, which would otherwise
        // keep going.
        IsPressing = false;
        PerformVisualStateChange(false);
        base.OnLostFocus(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Space)
        {
            IsPressing = true;
            PerformVisualStateChange(true);

            if (IsClickRepeatEnabled)
            {
                this.PerformClick();
            }
        }

        base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
        // Normal mode clicks on Space release; repeat mode already clicked on press, so it does
        // not click again here.
        if (e.KeyCode == Keys.Space)
        {
            IsPressing = false;
            PerformVisualStateChange(true);

            if (!IsClickRepeatEnabled)
            {
                this.PerformClick();
            }
        }

        base.OnKeyUp(e);
    }

    /// <summary>
    /// Subclasses recompute their visual state here; returning false skips stopping animations and
    /// the synchronous refresh, though the control is still invalidated.
    /// </summary>
    protected virtual bool UpdateVisualState()
    {
        return true;
    }

    /// <summary>
    /// With a changed state and immediateRefresh, Refresh repaints synchronously; in every other
    /// case Invalidate(true) queues a later repaint of the control and its children.
    /// </summary>
    protected void PerformVisualStateChange(bool immediateRefresh)
    {
        bool refreshed = false;

        if (UpdateVisualState())
        {
            this.StopAnimations();

            if (immediateRefresh)
            {
                this.Refresh();
                refreshed = true;
            }
        }

        if (!refreshed)
        {
            Invalidate(true);
        }
    }
}
