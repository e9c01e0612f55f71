using System;

namespace PaintDotNet.AppModel;

/// <summary>
/// The top of one tree of the program's objects (a top-level window), registered with
/// AppModelTree. A walk of its tree runs on the root's own thread: at once when the caller is on
/// it, otherwise posted to it; a disposed root is skipped.
/// </summary>
internal interface IAppModelTreeRoot
    : IIsDisposed
{
    /// <summary>
    /// True when the calling thread is the root's own thread.
    /// </summary>
    bool CheckAccess();

    /// <summary>
    /// Runs the action later on the root's own thread, without waiting for it.
    /// </summary>
    void Post(Action action);
}
