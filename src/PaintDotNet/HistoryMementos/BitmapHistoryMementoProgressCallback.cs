/*
 * Progress callback for a bitmap history memento, reporting an increment out of a denominator.
 */
using PaintDotNet.HistoryMementos;

namespace PaintDotNet.HistoryMementos;

internal delegate void BitmapHistoryMementoProgressCallback(
    BitmapHistoryMemento sender,
    long increment,
    long denominator);
