/*
 * AddStatusBar builds the strip once and hooks the active-workspace switch. From then on, every
 * switch moves the zoom and document subscriptions to the new workspace. Every notification
 * recomputes both labels from scratch through UpdateStatusBar. The progress members only change
 * the bar's visibility, value and style, and all of them do nothing until AddStatusBar has created
 * the bar.
 */
using PaintDotNet.Controls;
using PaintDotNet.Resources;
using System.Globalization;
using System.Windows.Forms;

namespace PaintDotNet;

/// <summary>
/// The status bar at the bottom of the main window: the progress of a long operation (reported
/// through IStatusBarProgress), the active document's image size and its zoom.
/// </summary>
internal sealed partial class MainForm
    : IStatusBarProgress
{
    private StatusStripEx? statusBar;
    private ToolStripProgressBar? progressBar;
    private PdnToolStripStatusLabel? imageSizeLabel;
    private PdnToolStripStatusLabel? zoomLabel;
    /// <summary>
    /// The workspace whose events are currently subscribed, kept so its handlers can be removed
    /// when another becomes active.
    /// </summary>
    private DocumentWorkspace? statusDocWorkspace;

    partial void AddStatusBar()
    {
        // The 0 to 100 range matches the clamp in SetProgressStatusBar, and the bar stays hidden
        // until progress is reported.
        this.progressBar = new ToolStripProgressBar { Minimum = 0, Maximum = 100, Visible = false };
        this.imageSizeLabel = new PdnToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
        // A fixed 70-DIP width, converted for the current scale, keeps the strip from shifting as
        // the zoom text changes length.
        this.zoomLabel = new PdnToolStripStatusLabel { AutoSize = false, Width = UIScaleFactor.Current.ConvertDipsToPixelsInt(70) };

        this.statusBar = new StatusStripEx { Dock = DockStyle.Bottom, Renderer = new PdnToolStripRenderer() };
        this.statusBar.Items.AddRange([this.progressBar, this.imageSizeLabel, this.zoomLabel]);
        this.Controls.Add(this.statusBar);

        this.AppWorkspace.ActiveDocumentWorkspaceChanged += (_, _) => OnStatusDocumentWorkspaceChanged();
        // statusDocWorkspace is still null here unless the event has already fired, so both labels
        // start empty.
        UpdateStatusBar();
    }

    private void OnStatusDocumentWorkspaceChanged()
    {
        // Detaching first keeps the old workspace from updating the labels after it stops being
        // active.
        if (this.statusDocWorkspace is not null)
        {
            this.statusDocWorkspace.ZoomChanged -= OnStatusBarSourceChanged;
            this.statusDocWorkspace.DocumentChanged -= OnStatusBarSourceChanged;
        }

        this.statusDocWorkspace = this.AppWorkspace.ActiveDocumentWorkspace;

        if (this.statusDocWorkspace is not null)
        {
            this.statusDocWorkspace.ZoomChanged += OnStatusBarSourceChanged;
            this.statusDocWorkspace.DocumentChanged += OnStatusBarSourceChanged;
        }

        UpdateStatusBar();
    }

    private void OnStatusBarSourceChanged(object? sender, EventArgs e)
    {
        UpdateStatusBar();
    }

    private void UpdateStatusBar()
    {
        // Guards against calls that arrive before AddStatusBar has created the labels.
        if (this.imageSizeLabel is null || this.zoomLabel is null)
        {
            return;
        }

        Document? document = this.statusDocWorkspace?.Document;

        // The fallback format is used when the resource lookup returns null; an 800 by 600 image
        // then reads "800 × 600".
        this.imageSizeLabel.Text = document is null
            ? string.Empty
            : string.Format(
                CultureInfo.CurrentCulture,
                PdnResources.GetString("MainForm.ImageSizeLabel.Format") ?? "{0} × {1}",
                document.Width,
                document.Height);

        // A ScaleFactor of 1.5 gives "150%"; N0 rounds to a whole number and adds the culture's
        // group separators, e.g. "1,600%".
        this.zoomLabel.Text = this.statusDocWorkspace is null || document is null
            ? string.Empty
            : (this.statusDocWorkspace.ScaleFactor * 100).ToString("N0", CultureInfo.CurrentCulture) + "%";
    }

    #region IStatusBarProgress
    public void EraseProgressStatusBar()
    {
        if (this.progressBar is not null)
        {
            this.progressBar.Visible = false;
            this.progressBar.Value = 0;
            this.progressBar.Style = ProgressBarStyle.Blocks;
        }
    }

    /// <summary>
    /// Erases the progress from another thread, on the window's thread.
    /// </summary>
    public void EraseProgressStatusBarAsync()
    {
        // BeginInvoke needs a window handle, so nothing happens if there is none or the form is
        // disposed. The call only queues the erase and returns at once.
        if (this.IsHandleCreated && !this.IsDisposed)
        {
            BeginInvoke(EraseProgressStatusBar);
        }
    }

    public double GetProgressStatusBarValue()
    {
        // The bar holds an int from 0 to 100; 0 is returned before the bar exists.
        return this.progressBar?.Value ?? 0;
    }

    public void ResetProgressStatusBar()
    {
        if (this.progressBar is not null)
        {
            this.progressBar.Value = 0;
            this.progressBar.Style = ProgressBarStyle.Blocks;
            this.progressBar.Visible = true;
        }
    }

    public void SetProgressStatusBar(double? percent)
    {
        if (this.progressBar is null)
        {
            return;
        }

        this.progressBar.Visible = true;

        if (percent is double value)
        {
            this.progressBar.Style = ProgressBarStyle.Blocks;
            // Example: 42.6 becomes 43, -5 becomes 0 and 130 becomes 100. Math.Round rounds halves
            // to even, so 42.5 gives 42.
            this.progressBar.Value = (int)Math.Clamp(Math.Round(value), 0, 100);
        }
        else
        {
            // Without a known value the bar shows that work goes on.
            this.progressBar.Style = ProgressBarStyle.Marquee;
        }
    }
    #endregion
}
