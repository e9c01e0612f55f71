/*
 * Runs the duplicate, move and delete layer functions on a minimal history workspace and pushes
 * each returned memento onto a HistoryStack. It then steps backward and forward, checking the
 * layer order and the active index at each point. A second test checks that the functions return
 * no memento and change nothing when the only layer can be neither deleted nor moved.
 */
using PaintDotNet;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using Xunit;

namespace Editor.Tests;

/// <summary>
/// The Layers menu's functions, run and pushed onto the history as the menu runs them
/// (DocumentWorkspace.ApplyFunction), then undone.
/// </summary>
public class LayerFunctionsTests
{
    /// <summary>
    /// ActiveLayer is read through ActiveLayerIndex, so when a function changes that index it also
    /// changes which layer ActiveLayer returns.
    /// </summary>
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
    }

    /// <summary>
    /// Each layer's blue channel holds a marker value, so a duplicate's pixels can be traced back
    /// to their source.
    /// </summary>
    private static BitmapLayer Layer(string name, byte blue)
    {
        BitmapLayer layer = new(2, 2) { Name = name };
        layer.Surface.Fill(ColorBgra.FromBgra(blue, 0, 0, 255));
        return layer;
    }

    private static string Order(Document document) => string.Join(",", document.Layers.Select(l => l.Name));

    /// <summary>
    /// A null memento would mean the function did nothing, which none of these steps expect, so the
    /// helper fails the test before pushing.
    /// </summary>
    private static void Apply(HistoryStack history, Workspace workspace, HistoryFunction function)
    {
        HistoryMemento? memento = function.Execute(workspace);
        Assert.NotNull(memento);
        history.PushNewMemento(memento);
    }

    [Fact]
    public void DuplicateMoveAndDeleteFollowTheActiveLayerAndUndoStepByStep()
    {
        Document document = new(2, 2);
        document.Layers.Add(Layer("a", 1));
        document.Layers.Add(Layer("b", 2));
        Workspace workspace = new(document) { ActiveLayerIndex = 0 };
        HistoryStack history = new();

        Apply(history, workspace, new DuplicateLayerFunction(workspace.ActiveLayerIndex));
        Assert.Equal("a,a copy,b", Order(document));
        Assert.Equal(1, workspace.ActiveLayerIndex);
        // The copy carries the source's blue value 1 in a surface of its own, so duplicating
        // copied the pixels and did not share the surface.
        Assert.Equal(1, ((BitmapLayer)document.Layers[1]).Surface[1, 1].B);
        Assert.NotSame(((BitmapLayer)document.Layers[0]).Surface, ((BitmapLayer)document.Layers[1]).Surface);

        Apply(history, workspace, new MoveLayerFunction(workspace.ActiveLayerIndex, up: true));
        Assert.Equal("a,b,a copy", Order(document));
        Assert.Equal(2, workspace.ActiveLayerIndex);

        Apply(history, workspace, new DeleteLayerFunction(0));
        Assert.Equal("b,a copy", Order(document));
        // Deleting index 0 leaves the active index at 0, the first remaining layer.
        Assert.Equal(0, workspace.ActiveLayerIndex);

        history.StepBackward(workspace);
        Assert.Equal("a,b,a copy", Order(document));
        Assert.Equal(0, workspace.ActiveLayerIndex);
        history.StepBackward(workspace);
        Assert.Equal("a,a copy,b", Order(document));
        history.StepBackward(workspace);
        Assert.Equal("a,b", Order(document));

        history.StepForward(workspace);
        Assert.Equal("a,a copy,b", Order(document));
    }

    [Fact]
    public void TheLastLayerStaysAndTheEndLayersDoNotMovePastTheEnds()
    {
        Document document = new(2, 2);
        document.Layers.Add(Layer("a", 1));
        Workspace workspace = new(document);

        Assert.Null(new DeleteLayerFunction(0).Execute(workspace));
        Assert.Null(new MoveLayerFunction(0, up: true).Execute(workspace));
        Assert.Null(new MoveLayerFunction(0, up: false).Execute(workspace));
        Assert.Equal("a", Order(document));
    }
}
