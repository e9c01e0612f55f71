/*
 * Event delegate carrying ExecutedHistoryMementoEventArgs to its handlers.
 */
namespace PaintDotNet;

internal delegate void ExecutedHistoryMementoEventHandler(object sender, ExecutedHistoryMementoEventArgs e);
