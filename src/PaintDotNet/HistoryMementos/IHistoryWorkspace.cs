namespace PaintDotNet.HistoryMementos;

/// <summary>
/// What history functions and mementos act on: the document, its selection and the active layer.
/// The window, task manager and wait cursor of long functions are in IHistoryWorkspace.Tasks.cs.
/// </summary>
internal partial interface IHistoryWorkspace
{
    Document Document { get; set; }

    Selection Selection { get; }

    Layer ActiveLayer { get; }

    int ActiveLayerIndex { get; set; }
}
