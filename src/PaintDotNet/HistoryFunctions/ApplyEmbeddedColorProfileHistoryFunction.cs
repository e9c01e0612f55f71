/*
 * Applies a color profile found in the document's EXIF metadata as one undoable history step.
 * CanExecute and TryGetColorContext look for a usable color context, preferring an ICC profile
 * over an EXIF-declared Adobe RGB color space. OnExecute saves the selection, runs OnExecuteImpl
 * on a separate MTA thread, and shows a modal progress dialog only if that work takes longer than
 * 500 ms. On success it joins a selection memento and the returned memento into one compound
 * memento, then resets the selection and installs the new document.
 */
using PaintDotNet.Collections;
using PaintDotNet.Concurrency;
using PaintDotNet.Dialogs;
using PaintDotNet.Drawing;
using PaintDotNet.Functional;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Resources;
using PaintDotNet.Threading;
using PaintDotNet.Threading.Tasks;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.HistoryFunctions
{
    [SuppressMessage("Performance", "CA1812", Justification = "This class is instantiated via reflection.")]
    internal sealed partial class ApplyEmbeddedColorProfileHistoryFunction
        : HistoryFunction
    {
        public ApplyEmbeddedColorProfileHistoryFunction()
            : base(ActionFlags.None)
        {
        }

        private static string Name => PdnResources.GetString("ApplyEmbeddedColorProfileHistoryFunction.Name");

        private static ImageResource Image => UIImageResource.Get("Icons.MenuImageApplyEmbeddedColorProfileIcon").ImageResource;

        public static bool CanExecute(Document document)
        {
            // Repeats the full metadata scan on every call; true only when some candidate
            // qualifies.
            return TryGetColorContext(document) is not null;
        }

        private static IColorContext? TryGetColorContext(Document document)
        {
            // All EXIF color context items are converted once, so both passes below search the
            // same array in item order and the first match of each kind wins.
            var possibleColorContexts = document.Metadata.GetColorContextExifPropertyItems()
                .Select(pi => ColorContextUtil.ConvertFromExifPropertyItem(pi))
                .ToArrayEx();

            // ICC is the top priority
            foreach (IColorContext colorContext in possibleColorContexts)
            {
                if (colorContext.Type == ColorContextType.Icc)
                {
                    return colorContext;
                }
            }

            // Next, an Adobe RGB color space declared in the EXIF metadata.
            foreach (IColorContext colorContext in possibleColorContexts)
            {
                // Only reached when no ICC context exists; an EXIF-embedded context declaring any
                // other color space is skipped.
                if (colorContext.Type == ColorContextType.ExifEmbedded
                    && colorContext.ExifColorSpace == ExifColorSpace.AdobeRgb)
                {
                    return colorContext;
                }
            }

            // Null here makes CanExecute return false.
            return null;
        }

        protected override HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace)
        {
            ManualResetEvent taskFinishedEvent = new(false);

            // The selection is captured before the background work starts, so the memento holds
            // the pre-execution selection that is reset further down.
            SelectionData selectionData = historyWorkspace.Selection.Save();
            Result<SelectionHistoryMemento> selectionMemento = LazyResult.New(
                () => new SelectionHistoryMemento(Name, Image, historyWorkspace, selectionData));
            selectionMemento.Prefetch();

            var backgroundTask = historyWorkspace.TaskManager.StartNewThreadTask(
                task => this.OnExecuteImpl(task, historyWorkspace),
                ApartmentState.MTA);

            // The event is set however the task ends, so the wait below returns on errors as well
            // as on success.
            backgroundTask.ResultAsync()
                .Receive(r => taskFinishedEvent.Set())
                .Observe();

            // Runs that finish within 500 ms return without ever showing a dialog.
            if (!taskFinishedEvent.WaitOne(500))
            {
                string headerText = PdnResources.GetString("ApplyRendererToBitmapLayerHistoryFunction.ProgressDialog.HeaderText");
                string headerTextFormat = PdnResources.GetString("ApplyRendererToBitmapLayerHistoryFunction.ProgressDialog.HeaderText.Format");

                using (IDisposable cursorChanger = historyWorkspace.CreateWaitCursorChanger())
                {
                    using TaskProgressDialog progressDialog = new();

                    // Runs on the dialog's thread and skips a disposed dialog, because a posted
                    // update can arrive after the dialog has closed.
                    Action updateHeaderText = () =>
                    {
                        progressDialog.VerifyAccess();

                        if (progressDialog.IsDisposed)
                        {
                            return;
                        }

                        double? progress = backgroundTask.Progress;

                        // Without progress the plain header is used; for example, a progress of
                        // 0.42 is formatted as "42".
                        string newHeaderString = !progress.HasValue
                            ? headerText
                            : string.Format(headerTextFormat, (progress.Value * 100.0).ToString("N0"));

                        progressDialog.HeaderText = newHeaderString;
                    };

                    progressDialog.Text = Name;
                    progressDialog.Icon = Image.Reference.ToIcon();
                    // The dialog closes itself when the task finishes, and with no cancel button
                    // ShowDialog returns only after the task has ended.
                    progressDialog.CloseOnFinished = true;
                    progressDialog.ShowCancelButton = false;
                    progressDialog.Task = backgroundTask;

                    updateHeaderText();
                    // ProgressChanged can fire off the UI thread, so header updates are posted to
                    // the UI synchronization context.
                    backgroundTask.ProgressChanged +=
                        (sender, e) => PdnSynchronizationContext.Instance.EnsurePosted(updateHeaderText);

                    progressDialog.ShowDialog(historyWorkspace.Window);
                }
            }

            // The task has finished by this point; its error is rethrown as a non-fatal exception.
            if (backgroundTask.TaskResult.IsError)
            {
                throw new HistoryFunctionNonFatalException(backgroundTask.TaskResult.Error);
            }

            (HistoryMemento? historyMemento, Document? newDocument) = backgroundTask.TaskResult.Value;

            // A null memento means nothing was changed, so the selection and document are left
            // untouched.
            if (historyMemento is null)
            {
                return null;
            }

            CompoundHistoryMemento compoundMemento = new(
                Name,
                Image,
                new HistoryMemento[]
                {
                        selectionMemento.Value,
                        historyMemento!
                });

            if (historyMemento is not null)
            {
                this.EnterCriticalRegion();

                // The selection is cleared before the new document is installed; undo can restore
                // it from the selection memento.
                historyWorkspace.Selection.Reset();
                historyWorkspace.Document = newDocument!;
            }

            return compoundMemento;
        }
    }
}
