using PaintDotNet.Composition;
using System.Drawing;
using System.Windows.Forms;
using TerraFX.Interop.Windows;

namespace PaintDotNet;

/// <summary>
/// Glass: the window frame extended into the client area by the desktop window manager, by
/// <see cref="GlassInset"/> from each edge. It is only shown while the desktop is composed and
/// high contrast is off; dialogs ask whether it is (<see cref="IsGlassEffectivelyEnabled"/>) to
/// lay their controls out flush with the glass or with a margin.
/// </summary>
public partial class PdnBaseForm
{
    private const int WM_DWMCOMPOSITIONCHANGED = 0x031E;

    private Padding glassInset;

    /// <summary>
    /// How far, from each edge of the client area, the frame is extended into it; all zero for no
    /// glass.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Padding GlassInset
    {
        get => this.glassInset;
        set
        {
            if (this.glassInset != value)
            {
                this.glassInset = value;
                UpdateGlass();
            }
        }
    }

    [Browsable(false)]
    public bool IsGlassDesired => this.glassInset != Padding.Empty;

    [Browsable(false)]
    public bool IsGlassEffectivelyEnabled =>
        IsGlassDesired
        && !SystemInformation.HighContrast
        && DesktopWindowManager.IsCompositionEnabled;

    /// <summary>
    /// When true, the form does what glass needs of it: it paints the glass bands black (which the
    /// desktop window manager shows as glass), and extends the frame again, lays itself out and
    /// repaints when desktop composition is switched on or off.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AutoHandleGlassRelatedOptimizations
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                Invalidate();
            }
        }
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);
        UpdateGlass();
    }

    /// <summary>
    /// Extends the frame by the inset while glass is effectively enabled, and takes it back to the
    /// edges otherwise.
    /// </summary>
    private unsafe void UpdateGlass()
    {
        if (!this.IsHandleCreated)
        {
            return;
        }

        if (DesktopWindowManager.IsCompositionEnabled)
        {
            Padding inset = this.IsGlassEffectivelyEnabled ? this.glassInset : Padding.Empty;
            MARGINS margins = new()
            {
                cxLeftWidth = inset.Left,
                cxRightWidth = inset.Right,
                cyTopHeight = inset.Top,
                cyBottomHeight = inset.Bottom,
            };

            // Composition can be switched off between the check and the call; the next
            // WM_DWMCOMPOSITIONCHANGED brings the frame up to date, so a failure is not thrown.
            _ = TerraFX.Interop.Windows.Windows.DwmExtendFrameIntoClientArea((HWND)this.Handle, &margins);
        }

        PerformLayout();
        Invalidate(true);
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        base.OnPaintBackground(e);

        if (this.AutoHandleGlassRelatedOptimizations && this.IsGlassEffectivelyEnabled)
        {
            Size clientSize = this.ClientSize;
            Padding inset = this.glassInset;
            Brush black = System.Drawing.Brushes.Black;
            e.Graphics.FillRectangle(black, 0, 0, clientSize.Width, inset.Top);
            e.Graphics.FillRectangle(black, 0, clientSize.Height - inset.Bottom, clientSize.Width, inset.Bottom);
            e.Graphics.FillRectangle(black, 0, 0, inset.Left, clientSize.Height);
            e.Graphics.FillRectangle(black, clientSize.Width - inset.Right, 0, inset.Right, clientSize.Height);
        }
    }

    /// <summary>
    /// Called from WndProc for the messages that change whether glass can be shown.
    /// </summary>
    private void OnGlassRelatedMessage(ref Message m)
    {
        if (m.Msg == WM_DWMCOMPOSITIONCHANGED && this.AutoHandleGlassRelatedOptimizations)
        {
            UpdateGlass();
        }
    }
}
