/*
 * Abstract base for history functions built from layered content. Subclasses supply the memento
 * name and image, content sources for a given size, and the mementos taken before and after
 * rendering.
 */
using System.Collections.Generic;
using PaintDotNet.Collections;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Imaging;
using PaintDotNet.Functional;
using PaintDotNet.Rendering;

namespace PaintDotNet.HistoryFunctions;

internal abstract class LayeredContentHistoryFunctionBase
    : HistoryFunction
{
    protected abstract string HistoryMementoName { get; }

    protected abstract ImageResource HistoryMementoImage { get; }

    /// <summary>
    /// Normal unless a subclass overrides it.
    /// </summary>
    protected virtual ContentBlendMode GetContentBlendMode() => ContentBlendMode.Normal;

    /// <summary>
    /// Allows execution in every workspace unless overridden.
    /// </summary>
    protected virtual bool QueryCanExecute(IHistoryWorkspace historyWorkspace) => true;

    protected abstract IEnumerable<IMaskedBitmapSource<ColorBgra32, ColorAlpha8>> OnCreateContentSources(
        IHistoryWorkspace historyWorkspace,
        SizeInt32 size);

    protected LayeredContentHistoryFunctionBase()
        : base(ActionFlags.None)
    {
    }

    protected abstract HistoryMemento OnPreRender(IHistoryWorkspace historyWorkspace);

    protected abstract HistoryMemento OnPostRender(IHistoryWorkspace historyWorkspace);
}
