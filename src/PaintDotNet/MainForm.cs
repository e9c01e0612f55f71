using PaintDotNet.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The main window: its menus above the workspace that holds the open documents. The menus
/// (MainForm.Menus.cs) run the actions and history functions on the workspace or its active
/// document.
/// </summary>
internal sealed partial class MainForm
    : PdnBaseForm
{
    private readonly MenuStrip menuStrip;
    private readonly IReadOnlyList<string> filesToOpen;

    public MainForm(IReadOnlyList<string> filesToOpen)
    {
        this.filesToOpen = filesToOpen;
        this.AppWorkspace = new AppWorkspace { Dock = DockStyle.Fill };
        this.menuStrip = new MenuStrip();
        SetUpFileTypes();

        SuspendLayout();
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        this.ClientSize = new Size(1024, 720);
        this.StartPosition = FormStartPosition.WindowsDefaultLocation;
        this.Text = PdnInfo.FullAppName;
        this.MainMenuStrip = this.menuStrip;
        AddMenus(this.menuStrip.Items);
        this.Controls.Add(this.AppWorkspace);
        AddLayersWindow();
        AddStatusBar();
        AddToolStrip();
        this.Controls.Add(this.menuStrip);
        ResumeLayout(false);
        PerformLayout();
    }

    public AppWorkspace AppWorkspace { get; }

    /// <summary>
    /// The files named on the command line (full paths), for the file types to open.
    /// </summary>
    public IReadOnlyList<string> FilesToOpen => this.filesToOpen;

    /// <summary>
    /// Fills the menu bar (MainForm.Menus.cs).
    /// </summary>
    partial void AddMenus(ToolStripItemCollection items);

    /// <summary>
    /// Sets the workspace's LoadHandler and SaveHandler to the file types
    /// (MainForm.Documents.FileTypes.cs).
    /// </summary>
    partial void SetUpFileTypes();

    /// <summary>
    /// The layers window at the right (MainForm.LayersWindow.cs).
    /// </summary>
    partial void AddLayersWindow();

    /// <summary>
    /// The status bar at the bottom (MainForm.StatusBar.cs).
    /// </summary>
    partial void AddStatusBar();

    /// <summary>
    /// The tool strip under the menus (MainForm.ToolStrip.cs).
    /// </summary>
    partial void AddToolStrip();
}
