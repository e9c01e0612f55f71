namespace PaintDotNet.Threading;

/// <summary>
/// Work (a render, a bitmap source) that can be asked to stop from any thread. Cancel only sets a
/// request; the work checks <see cref="IsCancellationRequested"/> and stops at its next check.
/// </summary>
public interface ICancellable
{
    /// <summary>
    /// Asks the work to stop. Calling it again has no further effect.
    /// </summary>
    void Cancel();

    /// <summary>
    /// Whether <see cref="Cancel"/> has been called.
    /// </summary>
    bool IsCancellationRequested { get; }
}
