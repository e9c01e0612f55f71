/*
 * Event delegate carrying ExecutingHistoryMementoEventArgs to its handlers.
 */
namespace PaintDotNet;

internal delegate void ExecutingHistoryMementoEventHandler(object sender, ExecutingHistoryMementoEventArgs e);
