/*
 * Converts the document to another color profile on a background MTA thread and waits for the
 * result on the calling thread. A progress dialog appears only when the work takes longer than
 * half a second. The selection is saved before the work starts. When the result carries a non-null
 * Hmm, the result's Doc replaces the workspace document and the saved selection is restored onto
 * it. CanExecute tells callers whether the two profiles permit the conversion at all.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PaintDotNet.Concurrency;
using PaintDotNet.Dialogs;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using PaintDotNet.Threading;
using PaintDotNet.Threading.Tasks;
using static PaintDotNet.Drawing.GdipImageExtensions;

namespace PaintDotNet.HistoryFunctions;

internal sealed partial class ConvertColorProfileHistoryFunction
    : HistoryFunction
{
    private IColorProfile newColorProfile;

    /// <summary>
    /// Returns false when the old profile lacks CanColorTransformFrom or the new one lacks
    /// CanColorTransformTo; both flags are needed for true.
    /// </summary>
    public static bool CanExecute(
        IColorProfile oldColorProfile,
        IColorProfile newColorProfile)
    {
        const ColorProfileFlags requiredOldFlags = ColorProfileFlags.CanColorTransformFrom;

        const ColorProfileFlags requiredNewFlags = ColorProfileFlags.CanColorTransformTo;

        if (!oldColorProfile.Flags.HasFlag(requiredOldFlags) ||
            !newColorProfile.Flags.HasFlag(requiredNewFlags))
        {
            return false;
        }

        return true;
    }

    private static string Name => PdnResources.GetString("ColorProfileAction.Convert.Name");
    private static ImageResource Image => UIImageResource.Get("Icons.MenuImageColorProfileIcon").ImageResource;

    protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
    {
        // Set when the task's result arrives, whether it succeeded or not, so the calling thread
        // can wait briefly before deciding to show a dialog.
        var taskFinishedEvent = new ManualResetEvent(false);

        // Captured before the work starts so it can be reapplied to the replacement document.
        var selectionData = historyWorkspace.Selection.Save();

        var backgroundTask =
            historyWorkspace.TaskManager
            .StartNewThreadTask(task => OnExecuteImpl(task, historyWorkspace), ApartmentState.MTA);

        backgroundTask
            .ResultAsync()
            .Receive(r => taskFinishedEvent.Set())
            .Observe();

        // A conversion that finishes within 500 ms never shows the dialog. Otherwise the modal
        // dialog blocks until the task finishes, because CloseOnFinished is set.
        if (!taskFinishedEvent.WaitOne(500))
        {
            // Raises the current thread's priority one step while the dialog is up.
            using var _ = Thread.CurrentThread.UsePriority(Thread.CurrentThread.Priority.NextHigher());

            var headerText = PdnResources.GetString("ApplyRendererToBitmapLayerHistoryFunction.ProgressDialog.HeaderText");
            var headerTextFormat = PdnResources.GetString("ApplyRendererToBitmapLayerHistoryFunction.ProgressDialog.HeaderText.Format");

            using var waitCursorChanger = historyWorkspace.CreateWaitCursorChanger();
            using var progressDialog = new TaskProgressDialog();

            // Must run on the dialog's thread, and it returns early if the dialog is already
            // disposed. With no progress value it shows the plain header; a progress of 0.427
            // becomes "43" in the format string.
            Action updateHeaderText = () =>
            {
                progressDialog.VerifyAccess();

                if (progressDialog.IsDisposed)
                {
                    return;
                }

                var progress = backgroundTask.Progress;
                string progressDisplay = !progress.HasValue
                    ? headerText
                    : string.Format(CultureInfo.CurrentCulture, headerTextFormat, (progress.Value * 100.0).ToString("N0", CultureInfo.CurrentCulture));

                progressDialog.HeaderText = progressDisplay;
            };

            progressDialog.Text = Name;
            progressDialog.Icon = Image.Reference.ToIcon();
            progressDialog.CloseOnFinished = true;
            progressDialog.ShowCancelButton = false;
            progressDialog.Task = backgroundTask;

            updateHeaderText();

            // The handler posts the update to the synchronization context instead of touching the
            // dialog directly from the event's thread.
            backgroundTask.ProgressChanged += (s, e) =>
                PdnSynchronizationContext.Instance.EnsurePosted(updateHeaderText, SendOrPostPriority.Normal);

            progressDialog.ShowDialog(historyWorkspace.Window);
        }

        // The task has finished by this point, either within the wait or before the dialog closed.
        var result = backgroundTask.TaskResult!.Value;

        // When Hmm is null, the workspace is left unchanged and null is returned.
        if (result.Hmm is not null)
        {
            EnterCriticalRegion();
            historyWorkspace.Document = result.Doc;
            historyWorkspace.Selection.Restore(selectionData);
        }

        return result.Hmm;
    }
}
