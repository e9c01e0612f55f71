/*
 * Provides one shared compositor for the process, created on first access to Instance. When
 * composition is enabled it is a real implementation tied to the creating thread's dispatcher
 * queue; otherwise it is a no-op implementation whose Compositor property throws. The real
 * implementation counts nested suspensions, records commits requested while suspended, and
 * performs them at the outermost resume.
 */
using PaintDotNet.Threading;
using System;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Composition;
using Windows.UI.Composition.Core;

namespace PaintDotNet.Composition;

internal static class PdnCompositor
{
    private static IPdnCompositor? instance;

    public const bool DefaultIsEnabled = true;

    private static bool? isEnabled;
    public static bool IsEnabled
    {
        get
        {
            // Reading the flag fixes it at the default, so a later attempt to set it to false
            // throws.
            return isEnabled ??= DefaultIsEnabled;
        }

        set
        {
            // Setting the value it already has is allowed; only a change after the flag is fixed
            // throws.
            if (isEnabled.HasValue && value != isEnabled.Value)
            {
                throw new AlreadyInitializedException();
            }

            isEnabled = value;
        }
    }

    public static IPdnCompositor Instance
    {
        get
        {
            // Reads IsEnabled and so fixes it, which means the flag must be set before the first
            // access.
            instance ??= IsEnabled
                ? new Impl()
                : new NullImpl();
            return instance;
        }
    }

    private sealed class Impl
        : IPdnCompositor
    {
        private readonly CompositorController compositorController;
        private readonly DispatcherQueue dispatcherQueue;

        private int suspendCommitCount = 0;
        private bool haveDeferredCommit = false;

        public Impl()
        {
            // Every later member checks against the dispatcher queue captured here, so they may be
            // used only from this same thread.
            ThreadUtil.VerifyOnUIThread();

            dispatcherQueue = DispatcherQueueHelpers.GetOrCreateForCurrentThread();

            compositorController = new CompositorController();
            // Pending changes from the controller go through Commit, so they are also deferred
            // while commits are suspended.
            compositorController.CommitNeeded += OnCompositorControllerCommitNeeded;
        }

        public DispatcherQueue DispatcherQueue => dispatcherQueue;

        public Compositor Compositor => compositorController.Compositor;

        public void SuspendCommit()
        {
            dispatcherQueue.VerifyThreadAccess();
            ++suspendCommitCount;
        }

        public void Commit()
        {
            dispatcherQueue.VerifyThreadAccess();

            if (suspendCommitCount == 0)
            {
                compositorController.Commit();
            }
            else
            {
                haveDeferredCommit = true;
            }
        }

        public void ResumeCommit(bool performPendingCommit = true)
        {
            dispatcherQueue.VerifyThreadAccess();

            bool doCommit = false;
            
            if (suspendCommitCount > 0)
            {
                --suspendCommitCount;

                // Example: two suspends, then a commit, then a resume leaves the count at 1 with
                // no commit; a second resume reaches 0 and commits. When performPendingCommit is
                // false, the recorded commit is dropped.
                if (suspendCommitCount == 0 && performPendingCommit && haveDeferredCommit)
                {
                    doCommit = true;
                }

                // The pending flag is kept while the count stays above zero, so only the outermost
                // resume of nested suspensions can flush.
                if (suspendCommitCount == 0)
                {
                    haveDeferredCommit = false;
                }
            }

            // A resume without a matching suspend leaves the state unchanged and never commits.
            if (doCommit)
            {
                compositorController.Commit();
            }
        }

        private void OnCompositorControllerCommitNeeded(CompositorController sender, object args)
        {
            Commit();
        }
    }

    private sealed class NullImpl
        : IPdnCompositor
    {
        public Compositor Compositor => throw new NotSupportedException("Composition support is disabled");

        public void SuspendCommit()
        {
        }

        public void Commit()
        {
        }

        public void ResumeCommit(bool performPendingCommit = true)
        {
        }
    }
}
