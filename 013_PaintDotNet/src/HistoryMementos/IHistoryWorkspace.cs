using System;
using System.Windows.Forms;
using PaintDotNet.Threading.Tasks;

namespace PaintDotNet.HistoryMementos;

/// <summary>
/// What history functions and mementos act on: the document, its selection and the active layer.
/// </summary>
internal interface IHistoryWorkspace
{
    Document Document { get; set; }

    Selection Selection { get; }

    Layer ActiveLayer { get; }

    int ActiveLayerIndex { get; set; }

    TaskManager TaskManager { get; }

    IWin32Window? Window { get; }

    /// <summary>
    /// Shows the wait cursor until the returned object is disposed.
    /// </summary>
    IDisposable CreateWaitCursorChanger();
}
