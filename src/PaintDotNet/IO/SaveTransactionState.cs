namespace PaintDotNet.IO;

/// <summary>
/// Each step has working, failed and done states, in transaction lifecycle order.
/// </summary>
internal enum SaveTransactionState
{
    Initializing,   // Initializer's constructor is still executing
    FailedInitialization,
    Initialized,    // DoSave and OpenForWriting can be called
    Committing,     // DoSave is currently executing
    FailedCommit,
    Committed,      // Data is on disk. Either Rollback or Dispose (whichever is first) will delete any backup data.
    RollingBack,    // Rollback is currently executing
    FailedRollback,
    RolledBack,     // Backup data was deleted & the original was restored. Everything is how it was at construction.
    Disposed
}
