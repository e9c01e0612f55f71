using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The base of the program's windows: the main window, its dialogs and the effects' dialogs. It
/// knows which of them is shown modally, whether its frame is drawn active, and tells when the
/// system's battery saver is switched on or off.
/// </summary>
public partial class PdnBaseForm
    : Form
{
    private static readonly System.Threading.Lock modalSync = new();
    private static readonly List<Form> modalForms = [];

    /// <summary>
    /// The innermost form shown modally (the last one opened with ShowDialog that is still open),
    /// or null when none is.
    /// </summary>
    public static Form? CurrentModalForm
    {
        get
        {
            using (modalSync.EnterScope())
            {
                return modalForms.Count == 0 ? null : modalForms[modalForms.Count - 1];
            }
        }
    }

    private const int WM_NCACTIVATE = 0x0086;

    private bool isNonClientActive;
    private EventHandler? isBatterySaverEnabledChanged;

    public PdnBaseForm()
    {
        if (this.UseSystemMenuFontInInitializeComponent)
        {
            this.Font = SystemFonts.MenuFont;
        }
    }

    /// <summary>
    /// Derived forms whose designer code expects the system's menu font return true.
    /// </summary>
    protected virtual bool UseSystemMenuFontInInitializeComponent => false;

    /// <summary>
    /// When true, the form takes the program's theme colours instead of the colours set on it.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool UseAppThemeColors
    {
        get;
        set
        {
            if (field != value)
            {
                field = value;
                ApplyAppThemeColors();
            }
        }
    }

    private void ApplyAppThemeColors()
    {
        if (this.UseAppThemeColors)
        {
            this.BackColor = SystemColors.Window;
            this.ForeColor = SystemColors.WindowText;
        }
        else
        {
            ResetBackColor();
            ResetForeColor();
        }
    }

    /// <summary>
    /// Whether the frame (title bar) is drawn as active, as the last WM_NCACTIVATE said.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsNonClientActive => this.isNonClientActive;

    /// <summary>
    /// Raised when the system's power mode changes, which is when battery saver is switched on or
    /// off. The system is listened to only while a handler is attached.
    /// </summary>
    public event EventHandler? IsBatterySaverEnabledChanged
    {
        add
        {
            bool first = this.isBatterySaverEnabledChanged is null;
            this.isBatterySaverEnabledChanged += value;

            if (first && this.isBatterySaverEnabledChanged is not null)
            {
                SystemEvents.PowerModeChanged += OnSystemPowerModeChanged;
            }
        }

        remove
        {
            bool had = this.isBatterySaverEnabledChanged is not null;
            this.isBatterySaverEnabledChanged -= value;

            if (had && this.isBatterySaverEnabledChanged is null)
            {
                SystemEvents.PowerModeChanged -= OnSystemPowerModeChanged;
            }
        }
    }

    private void OnSystemPowerModeChanged(object? sender, PowerModeChangedEventArgs e)
    {
        if (e.Mode != PowerModes.StatusChange)
        {
            return;
        }

        // SystemEvents raises on its own thread; handlers touch the form's controls.
        if (this.IsHandleCreated && this.InvokeRequired)
        {
            BeginInvoke(() => this.isBatterySaverEnabledChanged?.Invoke(this, EventArgs.Empty));
        }
        else
        {
            this.isBatterySaverEnabledChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    protected override void OnShown(EventArgs e)
    {
        if (this.Modal)
        {
            using (modalSync.EnterScope())
            {
                modalForms.Add(this);
            }
        }

        base.OnShown(e);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        using (modalSync.EnterScope())
        {
            modalForms.Remove(this);
        }

        base.OnFormClosed(e);
    }

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_NCACTIVATE)
        {
            this.isNonClientActive = m.WParam != 0;
        }

        OnGlassRelatedMessage(ref m);
        base.WndProc(ref m);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.isBatterySaverEnabledChanged is not null)
            {
                this.isBatterySaverEnabledChanged = null;
                SystemEvents.PowerModeChanged -= OnSystemPowerModeChanged;
            }

            using (modalSync.EnterScope())
            {
                modalForms.Remove(this);
            }
        }

        base.Dispose(disposing);
    }
}
