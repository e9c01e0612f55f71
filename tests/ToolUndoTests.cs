using System.Reflection;
using System.Runtime.CompilerServices;
using PaintDotNet;
using PaintDotNet.Controls;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools;
using PaintDotNet.Tools.Gradient;
using PaintDotNet.Tools.PaintBucket;
using PaintDotNet.Tools.Pencil;
using Xunit;

namespace Editor.Tests;

/// <summary>
/// A tool's drawing and its commit undone and redone through the workspace's history, as Edit >
/// Undo and Redo step it, with the tool active in its DocumentWorkspace.
/// </summary>
public class ToolUndoTests
{
    [Fact]
    public void UndoingACommitReturnsToTheDrawingASecondUndoTakesItAwayAndRedoPutsBothBack()
    {
        if (!OperatingSystem.IsWindows())
        {
            // The workspace that holds the tool and the history is a Windows Forms control, so
            // here the run stops at its first Windows Forms call.
            Assert.ThrowsAny<Exception>(NewAppWorkspace);
            return;
        }

        DrawUndoAndRedoEachTool();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void NewAppWorkspace()
    {
        using AppWorkspace appWorkspace = new();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void DrawUndoAndRedoEachTool()
    {
        using AppWorkspace appWorkspace = new();
        using DocumentWorkspace docWorkspace = new(appWorkspace);
        Document document = new(4, 1);
        document.Layers.Add(new BitmapLayer(4, 1));
        docWorkspace.Document = document;

        AppSettings.ToolsSection tools = ToolSettings.Null;
        Dictionary<string, object> values = PaintBucketFillTests.Values(FloodMode.Global, 0.2f);
        values[tools.Gradient.Type.Path] = GradientType.Linear;
        values[tools.Gradient.RepeatType.Path] = GradientRepeatType.NoRepeat;
        values[tools.Gradient.IsAlphaOnly.Path] = false;
        values[tools.Antialiasing.Path] = false;

        DrawUndoAndRedo<PencilTool, PencilToolChanges>(docWorkspace, new PencilToolChanges(values, WhichUserColor.Primary, [new Point2Double(0.5, 0.5), new Point2Double(3.5, 0.5)]));
        DrawUndoAndRedo<GradientTool, GradientToolChanges>(docWorkspace, new GradientToolChanges(values, new Point2Double(0, 0), new Point2Double(4, 0), false, false, false, false));
        DrawUndoAndRedo<PaintBucketTool, PaintBucketToolChanges>(docWorkspace, new PaintBucketToolChanges(values, new Point2Double(0.5, 0.5), null, null, WhichUserColor.Primary, new GeometryList()));
    }

    // Draws the changes as the tool's pointer drawing agent does (begin, then commit at the end).
    private static void DrawUndoAndRedo<TTool, TChanges>(DocumentWorkspace docWorkspace, TChanges changes)
        where TTool : TransactedTool<TTool, TChanges>
        where TChanges : TransactedToolChanges<TChanges, TTool>
    {
        ((BitmapLayer)docWorkspace.Document!.Layers[0]).Surface.Fill(ColorBgra.FromBgra(255, 255, 255, 255));
        docWorkspace.SetTool(typeof(TTool));
        TTool tool = (TTool)docWorkspace.Tool!;
        var agent = (TransactedToolDrawingAgent<TChanges>)typeof(TTool)
            .GetField("pointerInputDrawingAgent", BindingFlags.NonPublic | BindingFlags.Instance)!
            .GetValue(tool)!;
        uint[] before = Pixels(docWorkspace);

        typeof(TransactedTool<TTool, TChanges>)
            .GetMethod("BeginDrawing", BindingFlags.NonPublic | BindingFlags.Instance, [typeof(TransactedToolDrawingAgent<TChanges>), typeof(TChanges)])!
            .Invoke(tool, [agent, changes]);
        agent.TransactionToken.Commit();
        uint[] drawn = Pixels(docWorkspace);
        Assert.NotEqual(before, drawn);
        Assert.Equal(TransactedToolState.Idle, tool.State);

        // The commit's undo gives the drawing back to the tool, still to be committed.
        docWorkspace.History.StepBackward(docWorkspace);
        Assert.Equal(TransactedToolState.Dirty, tool.State);
        Assert.Equal(drawn, Pixels(docWorkspace));

        // The drawing's undo takes it away: the layer as before, nothing pending.
        docWorkspace.History.StepBackward(docWorkspace);
        Assert.Equal(before, Pixels(docWorkspace));
        Assert.Equal(TransactedToolState.Idle, tool.State);
        Assert.Null(tool.Changes);

        docWorkspace.History.StepForward(docWorkspace);
        Assert.Equal(TransactedToolState.Dirty, tool.State);
        docWorkspace.History.StepForward(docWorkspace);
        Assert.Equal(drawn, Pixels(docWorkspace));
        Assert.Equal(TransactedToolState.Idle, tool.State);
    }

    private static uint[] Pixels(DocumentWorkspace docWorkspace)
    {
        Surface surface = ((BitmapLayer)docWorkspace.Document!.Layers[0]).Surface;
        return Enumerable.Range(0, surface.Width).Select(x => surface[x, 0].Bgra).ToArray();
    }
}
