using PaintDotNet.ComponentModel;
using PaintDotNet.Concurrency;
using System;

namespace PaintDotNet.Threading
{
    /// <summary>
    /// Runs work on the one thread that it is bound to (a window's UI thread).
    /// </summary>
    public interface IDispatcher
        : IObjectRef,
          IThreadAffinitizedObject
    {
        /// <summary>
        /// Queues <paramref name="callback"/> to run on the dispatcher's thread and returns at
        /// once. The returned outcome completes when it has run: with success, or with what it
        /// threw, or with an error if the dispatcher goes away before running it.
        /// </summary>
        IAsync BeginTry(Action callback);
    }
}
