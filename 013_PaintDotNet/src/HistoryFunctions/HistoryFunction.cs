using System;
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.HistoryFunctions;

/// <summary>
/// One editing step run on a workspace; it returns the memento that undoes it (null if it changed
/// nothing). A function calls EnterCriticalRegion just before it first changes the workspace: a
/// failure after that point leaves the workspace changed, so it is not recoverable.
/// </summary>
internal abstract class HistoryFunction
{
    private int criticalRegionCount;

    protected HistoryFunction(ActionFlags actionFlags)
    {
        this.ActionFlags = actionFlags;
    }

    public ActionFlags ActionFlags { get; }

    public bool IsInCriticalRegion => this.criticalRegionCount > 0;

    protected void EnterCriticalRegion()
    {
        ++this.criticalRegionCount;
    }

    public HistoryMemento? Execute(IHistoryWorkspace historyWorkspace)
    {
        ArgumentNullException.ThrowIfNull(historyWorkspace);
        this.criticalRegionCount = 0;
        return OnExecute(historyWorkspace);
    }

    protected abstract HistoryMemento? OnExecute(IHistoryWorkspace historyWorkspace);
}
