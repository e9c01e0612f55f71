using PaintDotNet.Controls;
using PaintDotNet.Rendering;
using PaintDotNet.Resources;
using PaintDotNet.Threading;
using PaintDotNet.Threading.Tasks;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Dialogs;

/// <summary>
/// Shows a header text and the progress of a background task while the user waits for it. The
/// progress bar follows the task's progress (a marquee while it has none); with CloseOnFinished
/// the dialog closes itself once the task is finished, and the optional Cancel button asks the
/// task to cancel.
/// </summary>
internal sealed class TaskProgressDialog
    : PdnBaseFormInternal
{
    private readonly PdnLabel headerLabel;
    private readonly ProgressBar progressBar;
    private readonly PdnPushButton cancelButton;
    private PdnTask? task;

    public TaskProgressDialog()
    {
        this.headerLabel = new PdnLabel();
        this.progressBar = new ProgressBar();
        this.progressBar.Minimum = 0;
        this.progressBar.Maximum = 100;
        this.progressBar.Style = ProgressBarStyle.Marquee;
        this.cancelButton = new PdnPushButton();
        this.cancelButton.Text = PdnResources.GetString("Form.CancelButton.Text");
        this.cancelButton.Click += OnCancelButtonClick;

        this.SuspendLayout();
        this.Controls.AddRange([this.headerLabel, this.progressBar, this.cancelButton]);
        this.ControlBox = false;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterParent;
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Throws unless called on the thread that made the dialog.
    /// </summary>
    public void VerifyAccess() => this.VerifyThreadAccess();

    public string HeaderText
    {
        get => this.headerLabel.Text;
        set
        {
            this.headerLabel.Text = value;
            PerformLayout();
        }
    }

    /// <summary>
    /// Whether the dialog closes by itself once the task is finished.
    /// </summary>
    public bool CloseOnFinished { get; set; }

    public bool ShowCancelButton
    {
        get => this.cancelButton.Visible;
        set
        {
            this.cancelButton.Visible = value;
            PerformLayout();
        }
    }

    /// <summary>
    /// The task whose progress is shown. It is set once, before the dialog is shown.
    /// </summary>
    public PdnTask? Task
    {
        get => this.task;
        set
        {
            VerifyAccess();

            if (this.task is not null)
            {
                this.task.ProgressChanged -= OnTaskProgressChanged;
                this.task.StateChanged -= OnTaskStateChanged;
            }

            this.task = value;

            if (this.task is not null)
            {
                this.task.ProgressChanged += OnTaskProgressChanged;
                this.task.StateChanged += OnTaskStateChanged;
            }

            UpdateProgress();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.task is not null)
        {
            this.task.ProgressChanged -= OnTaskProgressChanged;
            this.task.StateChanged -= OnTaskStateChanged;
            this.task = null;
        }

        base.Dispose(disposing);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        // The task may have finished between its start and the dialog showing.
        CloseIfFinished();
    }

    // Both events can be raised on the task's thread, so the work is posted to the UI thread.
    private void OnTaskProgressChanged(object? sender, ValueEventArgs<double?> e)
    {
        PdnSynchronizationContext.Instance.EnsurePosted(UpdateProgress);
    }

    private void OnTaskStateChanged(object? sender, ValueEventArgs<TaskState> e)
    {
        PdnSynchronizationContext.Instance.EnsurePosted(CloseIfFinished);
    }

    private void UpdateProgress()
    {
        if (this.IsDisposed)
        {
            return;
        }

        double? progress = this.task?.Progress;

        if (progress is double value)
        {
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.Value = Math.Clamp((int)Math.Round(value * 100.0), 0, 100);
        }
        else
        {
            this.progressBar.Style = ProgressBarStyle.Marquee;
        }
    }

    private void CloseIfFinished()
    {
        if (this.IsDisposed || !this.IsHandleCreated)
        {
            return;
        }

        if (this.CloseOnFinished && this.task is not null && this.task.State == TaskState.Finished)
        {
            this.DialogResult = this.task.IsCancelRequested ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
    }

    private void OnCancelButtonClick(object? sender, EventArgs e)
    {
        // The task stops at its next check; the dialog closes when it is finished, or now if it
        // does not close by itself.
        this.cancelButton.Enabled = false;
        this.task?.RequestCancel();

        if (!this.CloseOnFinished)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        int margin = UIScaleFactor.Current.ConvertDipsToPixelsInt(8);
        int contentWidth = UIScaleFactor.Current.ConvertDipsToPixelsInt(360);
        SizeInt32 buttonSizeDefault = UIScaleFactor.Current.ConvertDipsToPixelsInt(new SizeDouble(85, 24));
        int progressBarHeight = UIScaleFactor.Current.ConvertDipsToPixelsInt(18);

        SizeInt32 headerSize = this.headerLabel.GetPreferredSize(contentWidth);
        this.headerLabel.Location = new Point2Int32(margin, margin);
        this.headerLabel.Size = new SizeInt32(contentWidth, headerSize.Height);

        this.progressBar.Location = new Point2Int32(margin, this.headerLabel.Bottom + margin);
        this.progressBar.Size = new SizeInt32(contentWidth, progressBarHeight);

        int bottom = this.progressBar.Bottom;

        if (this.cancelButton.Visible)
        {
            SizeInt32 cancelButtonSize1 = this.cancelButton.GetPreferredSize();
            SizeInt32 cancelButtonSize = new SizeInt32(Math.Max(cancelButtonSize1.Width, buttonSizeDefault.Width), Math.Max(cancelButtonSize1.Height, buttonSizeDefault.Height));
            this.cancelButton.Size = cancelButtonSize;
            this.cancelButton.Location = new Point2Int32(margin + contentWidth - cancelButtonSize.Width, bottom + margin);
            bottom = this.cancelButton.Bottom;
        }

        this.ClientSize = new SizeInt32(margin + contentWidth + margin, bottom + margin);

        base.OnLayout(levent);
    }
}
