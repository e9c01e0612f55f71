using PaintDotNet.HistoryMementos;
using System;

namespace PaintDotNet;

/// <summary>
/// The arguments of ExecutedHistoryMementoEventHandler: the history memento concerned.
/// </summary>
internal sealed class ExecutedHistoryMementoEventArgs
    : EventArgs
{
    public ExecutedHistoryMementoEventArgs(HistoryMemento historyMemento)
    {
        this.HistoryMemento = historyMemento;
    }

    public HistoryMemento HistoryMemento { get; }
}
