/*
 * Saves each dirty open document in turn, making its workspace active before calling PerformSave.
 * It stops at the first save that returns false and leaves that workspace active; otherwise it
 * restores the workspace that was active at the start. The document strip's thumbnail latency is
 * set to zero for the loop and put back afterwards.
 */
using PaintDotNet.Controls;
using System;
using System.Linq;

namespace PaintDotNet.Actions
{
    internal sealed class SaveAllAction
        : AppWorkspaceAction
    {
        public SaveAllAction()
            : base()
        {
        }

        protected override void OnPerformAction(AppWorkspace appWorkspace)
        {
            DocumentWorkspace? startingDocumentWorkspace = appWorkspace.ActiveDocumentWorkspace;
            int? documentStripLatency = null;

            try
            {
                // If the widgets or the strip are null, the exception is swallowed, the latency
                // stays unchanged and it is not restored later.
                documentStripLatency = appWorkspace.Widgets.DocumentStrip.ThumbnailUpdateLatency;
                appWorkspace.Widgets.DocumentStrip.ThumbnailUpdateLatency = 0;
            }
            catch (NullReferenceException)
            {
            }

            // ToList takes a snapshot, so the collection may change during saves without breaking
            // the loop.
            foreach (DocumentWorkspace docWorkspace in appWorkspace.DocumentWorkspaces.ToList())
            {
                if (docWorkspace.Document?.Dirty == true)
                {
                    appWorkspace.ActiveDocumentWorkspace = docWorkspace;
                    if (!docWorkspace.PerformSave())
                    {
                        startingDocumentWorkspace = docWorkspace;
                        break;
                    }
                }
            }

            try
            {
                if (documentStripLatency.HasValue)
                {
                    appWorkspace.Widgets.DocumentStrip.ThumbnailUpdateLatency = documentStripLatency.Value;
                }
            }
            catch (NullReferenceException)
            {
            }

            if (!ReferenceEquals(appWorkspace.ActiveDocumentWorkspace, startingDocumentWorkspace))
            {
                appWorkspace.ActiveDocumentWorkspace = startingDocumentWorkspace;
            }
        }
    }
}
