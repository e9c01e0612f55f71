using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

/// <summary>
/// Button base drawn through Direct2D: it tracks hover and press from the mouse and the Space key,
/// asks the subclass to bring its visual state up to date (UpdateState) whenever one of them
/// changes, and has the subclass draw the button with or without focus and keyboard cues.
/// </summary>
internal abstract class Direct2DButtonBase
    : InternalDirect2DControl
{
    private bool isPressing = false;
    private bool isHovering = false;

    protected Direct2DButtonBase()
    {
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.SetStyle(ControlStyles.Selectable, true);
        this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.SetStyle(ControlStyles.StandardDoubleClick, false);
        this.AccessibleRole = AccessibleRole.PushButton;
        this.TabStop = true;
    }

    protected abstract void OnRenderButton(IDrawingContext dc, bool drawFocusCues, bool drawKeyboardCues);

    protected bool IsPressing
    {
        get => this.isPressing;
        private set
        {
            this.VerifyThreadAccess();
            this.isPressing = value;
        }
    }

    protected bool IsHovering
    {
        get => this.isHovering;
        private set
        {
            this.VerifyThreadAccess();
            this.isHovering = value;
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
            Point screenCursorPos = Control.MousePosition;
            return RectangleToScreen(this.ClientRectangle).Contains(screenCursorPos);
        }
    }

    protected override void OnRender(IDrawingContext dc, RectFloat clipRect)
    {
        // Focus cues are drawn only when the control has focus and the system says to show them.
        bool drawFocusCues = this.ShowFocusCues && this.Focused;
        bool drawKeyboardCues = this.ShowKeyboardCues;
        this.OnRenderButton(dc, drawFocusCues, drawKeyboardCues);
        base.OnRender(dc, clipRect);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        // A disabled button is not drawn pressed.
        if (!base.Enabled)
        {
            this.IsPressing = false;
        }

        base.OnEnabledChanged(e);
        this.PerformVisualStateChange(false);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        if (!base.Visible)
        {
            this.IsPressing = false;
        }

        base.OnVisibleChanged(e);
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        this.IsHovering = true;
        this.PerformVisualStateChange(false);
        base.OnMouseEnter(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        this.IsPressing = true;
        this.PerformVisualStateChange(false);
        base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        this.PerformVisualStateChange(false);
        base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        this.IsPressing = false;
        this.PerformVisualStateChange(false);
        base.OnMouseUp(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        this.IsHovering = false;
        this.PerformVisualStateChange(false);
        base.OnMouseLeave(e);
    }

    protected override void OnGotFocus(EventArgs e)
    {
        this.PerformVisualStateChange(false);
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus(EventArgs e)
    {
        // Losing focus ends a press that the Space key started.
        this.IsPressing = false;
        this.PerformVisualStateChange(false);
        base.OnLostFocus(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Space)
        {
            this.IsPressing = true;
            this.PerformVisualStateChange(false);
        }

        base.OnKeyDown(e);
    }

    /// <summary>
    /// Space clicks on release, as a push button does.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Space)
        {
            this.IsPressing = false;
            this.PerformVisualStateChange(false);
            this.PerformClick();
        }

        base.OnKeyUp(e);
    }

    /// <summary>
    /// Brings the subclass's visual state up to date; true when it changed.
    /// </summary>
    protected virtual bool UpdateState()
    {
        return true;
    }

    /// <summary>
    /// Has the subclass bring its state up to date and repaints when it changed. A change from the
    /// user (mouse, keyboard, a property set) is painted at once; one from an animation timer waits
    /// for the next paint.
    /// </summary>
    protected void PerformVisualStateChange(bool calledFromTimer)
    {
        if (this.UpdateState())
        {
            this.Invalidate(true);

            if (!calledFromTimer)
            {
                this.Update();
            }
        }
    }
}
