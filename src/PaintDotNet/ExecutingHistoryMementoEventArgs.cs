using PaintDotNet.HistoryMementos;
using System;

namespace PaintDotNet;

/// <summary>
/// The arguments of ExecutingHistoryMementoEventHandler: the history memento concerned.
/// </summary>
internal sealed class ExecutingHistoryMementoEventArgs
    : EventArgs
{
    public ExecutingHistoryMementoEventArgs(HistoryMemento historyMemento)
    {
        this.HistoryMemento = historyMemento;
    }

    public HistoryMemento HistoryMemento { get; }
}
