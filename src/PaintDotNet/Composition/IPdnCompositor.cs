/*
 * Wraps a compositor with Commit plus a SuspendCommit and ResumeCommit pair, where ResumeCommit's
 * flag chooses whether a pending commit runs.
 */
using Windows.UI.Composition;

namespace PaintDotNet.Composition
{
    internal interface IPdnCompositor
    {
        Compositor Compositor { get; }

        void SuspendCommit();
        void Commit();
        void ResumeCommit(bool performPendingCommit = true);
    }
}
