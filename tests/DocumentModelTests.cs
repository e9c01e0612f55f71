using PaintDotNet;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using Xunit;
#if DOCUMENT_PIXELS_IN_BUILD
using PaintDotNet.HistoryFunctions;
#endif

namespace Editor.Tests;

public class DocumentModelTests
{
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
    }

    // A layer without pixels, for the history rules that only move layers around.
    private sealed class NamedLayer(SizeInt32 size, string name) : Layer(size)
    {
        public string Tag { get; } = name;
        public override Layer Clone() => new NamedLayer(Size, Tag);
#if LAYER_BITMAP_IN_BUILD
        public override PaintDotNet.Imaging.IBitmapSource<PaintDotNet.Imaging.ColorBgra32> CreateSource() => throw new NotSupportedException();
#endif
    }

    private static string Order(Document document) => string.Join(",", document.Layers.Select(l => ((NamedLayer)l).Tag));

    [Fact]
    public void UndoThenRedoRestoresLayersAndSelection()
    {
        Document document = new(4, 4);
        document.Layers.Add(new NamedLayer(document.Size, "a"));
        Workspace workspace = new(document);
        HistoryStack history = new();

        // step 1: add layer b on top and select a rectangle, as one compound step
        CompoundHistoryMemento step1 = new("add", null);
        step1.AddMemento(new SelectionHistoryMemento(null, null, workspace));
        workspace.Selection.SetContinuation(new RectDouble(1, 1, 2, 2), SelectionCombineMode.Replace);
        workspace.Selection.CommitContinuation();
        document.Layers.Insert(1, new NamedLayer(document.Size, "b"));
        step1.AddMemento(new NewLayerHistoryMemento(null, null, workspace, 1));
        history.PushNewMemento(step1);

        // step 2: move b below a
        document.Layers.Move(1, 0);
        history.PushNewMemento(new MoveLayerHistoryMemento(null!, null!, workspace, 1, 0));
        Assert.Equal("b,a", Order(document));

        history.StepBackward(workspace);
        Assert.Equal("a,b", Order(document));
        history.StepBackward(workspace);
        Assert.Equal("a", Order(document));
        Assert.True(workspace.Selection.IsEmpty);

        history.StepForward(workspace);
        Assert.Equal("a,b", Order(document));
        Assert.Equal(new RectInt32(1, 1, 2, 2), workspace.Selection.GetBounds());
        history.StepForward(workspace);
        Assert.Equal("b,a", Order(document));

        // a new step after an undo drops the redo step
        history.StepBackward(workspace);
        history.PushNewMemento(new EmptyHistoryMemento("nothing", null!));
        Assert.Empty(history.RedoStack);
        Assert.Equal(2, history.UndoStack.Count);
    }

    [Fact]
    public void SelectionPixelsAreThoseWhoseCentreIsInside()
    {
        Selection selection = new();
        selection.SetContinuation([[new Point2Double(0, 0), new Point2Double(4, 0), new Point2Double(0, 4)]], SelectionCombineMode.Replace);
        selection.SetInterimTransform(Matrix3x2Double.Translation(1, 0));

        List<RectInt32> scans = selection.GetPixelScans(new RectInt32(0, 0, 3, 10));

        // rows 0, 1, 2 cover centres x + 0.5 < 4.5 - y after the shift by one, clipped to x < 3
        Assert.Equal([new RectInt32(1, 0, 2, 1), new RectInt32(1, 1, 2, 1), new RectInt32(1, 2, 1, 1)], scans);
    }

    [Fact]
    public void SelectionCombinesByGeometry()
    {
        Selection selection = new();
        selection.SetContinuation(new RectDouble(0, 0, 4, 4), SelectionCombineMode.Replace);
        selection.CommitContinuation();

        // taking away the right half leaves the left half
        selection.SetContinuation(new RectDouble(2, 0, 4, 4), SelectionCombineMode.Exclude);
        selection.CommitContinuation();
        Assert.Equal(new RectInt32(0, 0, 2, 4), selection.GetBounds());

        // xor with a square across the edge: the left half loses rows 1-2 of column 1, gains 2-3
        selection.SetContinuation(new RectDouble(1, 1, 2, 2), SelectionCombineMode.Xor);
        Assert.Equal(
            [new RectInt32(0, 0, 2, 1), new RectInt32(0, 1, 1, 1), new RectInt32(2, 1, 1, 1)],
            selection.GetPixelScans(new RectInt32(0, 0, 4, 2)));
    }

    [Fact]
    public void BooleanRegionsCombinePixelExactly()
    {
        BooleanRegion a = BooleanRegion.Create(new RectInt32(0, 0, 4, 2));
        BooleanRegion b = BooleanRegion.Create(new RectInt32(2, 1, 4, 2));

        // row 0: a only; row 1: a's left half and b's right half; row 2: b only
        Assert.Equal(
            [new RectInt32(0, 0, 4, 1), new RectInt32(0, 1, 2, 1), new RectInt32(4, 1, 2, 1), new RectInt32(2, 2, 4, 1)],
            BooleanRegion.Combine(a, GeometryCombineMode.Xor, b).GetScans());
        Assert.Equal([new RectInt32(0, 0, 4, 1), new RectInt32(0, 1, 2, 1)], BooleanRegion.Combine(a, GeometryCombineMode.Exclude, b).GetScans());
        Assert.Equal([new RectInt32(2, 1, 2, 1)], BooleanRegion.Combine(a, GeometryCombineMode.Intersect, b).GetScans());
        Assert.Equal(new RectInt32(0, 0, 6, 3), BooleanRegion.Combine(a, GeometryCombineMode.Union, b).Bounds);

        // the outline of the union encloses exactly its pixels
        GeometryList outline = BooleanRegion.Combine(a, GeometryCombineMode.Union, b).GetGeometry();
        Assert.Equal(14, BooleanRegion.Create(outline).GetScans().Sum(r => r.Width * r.Height));
    }

    [Fact]
    public void BlendOpsMixByTheirModeAndOpacity()
    {
        ColorBgra dst = ColorBgra.FromBgra(200, 100, 40, 255);

        // multiply: each channel dst * src / 255
        ColorBgra multiplied = UserBlendOps.Create(LayerBlendMode.Multiply).Apply(dst, ColorBgra.FromBgra(128, 255, 0, 255));
        Assert.Equal((100, 100, 0, 255), (multiplied.B, multiplied.G, multiplied.R, multiplied.A));

        // normal at half opacity: white over black gives mid gray
        ColorBgra half = UserBlendOps.Create(LayerBlendMode.Normal).CreateWithOpacity(128)
            .Apply(ColorBgra.FromBgra(0, 0, 0, 255), ColorBgra.FromBgra(255, 255, 255, 255));
        Assert.Equal((128, 128, 128, 255), (half.B, half.G, half.R, half.A));

        // a mode's formula applies only where both pixels are: over a transparent dst, src shows
        ColorBgra overNothing = UserBlendOps.Create(LayerBlendMode.Difference).Apply(default, ColorBgra.FromBgra(10, 20, 30, 255));
        Assert.Equal((10, 20, 30, 255), (overNothing.B, overNothing.G, overNothing.R, overNothing.A));
    }

#if DOCUMENT_PIXELS_IN_BUILD
    private static BitmapLayer Filled(int width, int height, ColorBgra color)
    {
        BitmapLayer layer = new(width, height);
        layer.Surface.Fill(color);
        return layer;
    }

    [Fact]
    public void UndoThenRedoRestoresPixels()
    {
        Document document = new(2, 2);
        document.Layers.Add(Filled(2, 2, ColorBgra.FromBgra(0, 0, 255, 255)));
        Workspace workspace = new(document);
        HistoryStack history = new();

        document.Layers.Insert(1, Filled(2, 2, ColorBgra.FromBgra(0, 0, 0, 0)));
        history.PushNewMemento(new NewLayerHistoryMemento(null, null, workspace, 1));

        BitmapHistoryMemento paint = new(null, null, workspace, 1);
        ((BitmapLayer)document.Layers[1]).Surface[1, 1] = ColorBgra.FromBgra(255, 0, 0, 255);
        history.PushNewMemento(paint);

        history.StepBackward(workspace);
        Assert.Equal(0u, ((BitmapLayer)document.Layers[1]).Surface[1, 1].Bgra);
        history.StepBackward(workspace);
        Assert.Single(document.Layers);

        history.StepForward(workspace);
        history.StepForward(workspace);
        Assert.Equal(2, document.Layers.Count);
        Assert.Equal(ColorBgra.FromBgra(255, 0, 0, 255).Bgra, ((BitmapLayer)document.Layers[1]).Surface[1, 1].Bgra);
    }

    [Fact]
    public void FlattenCompositesVisibleLayersWithTheirBlendModes()
    {
        Document document = new(1, 1);
        document.Layers.Add(Filled(1, 1, ColorBgra.FromBgra(200, 100, 40, 255)));
        BitmapLayer multiply = Filled(1, 1, ColorBgra.FromBgra(128, 255, 0, 255));
        multiply.BlendMode = LayerBlendMode.Multiply;
        document.Layers.Add(multiply);
        BitmapLayer hidden = Filled(1, 1, ColorBgra.FromBgra(7, 7, 7, 255));
        hidden.Visible = false;
        document.Layers.Add(hidden);

        using Document flat = document.Flatten();

        Assert.Single(flat.Layers);
        ColorBgra c = ((BitmapLayer)flat.Layers[0]).Surface[0, 0];
        Assert.InRange(c.B, 99, 101);   // 200 * 128 / 255
        Assert.Equal(100, c.G);         // 100 * 255 / 255
        Assert.Equal(0, c.R);           // 40 * 0
        Assert.Equal(255, c.A);
        Assert.Equal(3, document.Layers.Count);
    }

    [Fact]
    public void CropToSelectionAndRotate180GiveTheExpectedPixels()
    {
        Document document = new(3, 2);
        BitmapLayer layer = new(3, 2);
        for (int y = 0; y < 2; ++y)
        {
            for (int x = 0; x < 3; ++x)
            {
                layer.Surface[x, y] = ColorBgra.FromBgra((byte)(10 * x + y), 0, 0, 255);
            }
        }
        document.Layers.Add(layer);
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(1, 0, 2, 2), SelectionCombineMode.Replace);

        HistoryMemento? crop = new CropToSelectionFunction().Execute(workspace);
        BitmapLayer c = (BitmapLayer)workspace.Document.Layers[0];
        Assert.Equal(new SizeInt32(2, 2), workspace.Document.Size);
        Assert.Equal(10, c.Surface[0, 0].B);
        Assert.Equal(21, c.Surface[1, 1].B);
        Assert.Equal(new RectInt32(0, 0, 2, 2), workspace.Selection.GetBounds());
        crop!.PerformUndo(null);
        Assert.Same(document, workspace.Document);

        layer.Rotate180();
        Assert.Equal(21, layer.Surface[0, 0].B);
        Assert.Equal(0, layer.Surface[2, 1].B);
        Assert.Equal(11, layer.Surface[1, 0].B);
        Assert.Equal(10, layer.Surface[1, 1].B);
    }

    [Fact]
    public void MergeLayerDownBlendsIntoTheLayerBelowAndUndoRestoresBoth()
    {
        Document document = new(1, 1);
        document.Layers.Add(Filled(1, 1, ColorBgra.FromBgra(200, 100, 40, 255)));
        BitmapLayer top = Filled(1, 1, ColorBgra.FromBgra(255, 255, 255, 255));
        top.Opacity = 128;
        document.Layers.Add(top);
        Workspace workspace = new(document) { ActiveLayerIndex = 1 };

        HistoryMemento? merge = new MergeLayerDownFunction(1).Execute(workspace);

        Assert.Single(document.Layers);
        ColorBgra c = ((BitmapLayer)document.Layers[0]).Surface[0, 0];
        Assert.InRange(c.B, 227, 228);  // halfway from 200 to 255
        Assert.InRange(c.R, 147, 148);  // halfway from 40 to 255
        merge!.PerformUndo(null);
        Assert.Equal(2, document.Layers.Count);
        Assert.Equal(ColorBgra.FromBgra(200, 100, 40, 255).Bgra, ((BitmapLayer)document.Layers[0]).Surface[0, 0].Bgra);
        Assert.Same(top, document.Layers[1]);
    }

    [Fact]
    public void ConvertToFileTypeDocumentCopiesLayersAndPixels()
    {
        Document document = new(3, 2);
        document.Layers.Add(Filled(3, 2, ColorBgra.FromBgra(10, 20, 30, 255)));
        BitmapLayer top = Filled(3, 2, ColorBgra.FromBgra(0, 0, 0, 0));
        top.Surface[2, 1] = ColorBgra.FromBgra(1, 2, 3, 128);
        top.Name = "top";
        top.BlendMode = LayerBlendMode.Multiply;
        document.Layers.Add(top);

        using PaintDotNet.FileTypes.IFileTypeDocument<PaintDotNet.Imaging.ColorBgra32> converted =
            document.ConvertToFileTypeDocument(PaintDotNet.FileTypes.FileTypeDocumentFactory.Instance);
        top.Surface[2, 1] = ColorBgra.FromBgra(9, 9, 9, 9);   // the conversion copied the pixels

        Assert.Equal(new SizeInt32(3, 2), converted.Size);
        PaintDotNet.FileTypes.IReadOnlyFileTypeDocument<PaintDotNet.Imaging.ColorBgra32> readOnly = converted;
        IReadOnlyList<PaintDotNet.FileTypes.IReadOnlyFileTypeLayer<PaintDotNet.Imaging.ColorBgra32>> layers = readOnly.Layers;
        Assert.Equal(2, layers.Count);
        Assert.Equal("top", layers[1].Name);
        Assert.Equal(LayerBlendMode.Multiply, layers[1].BlendMode);
        Surface pixels = new(3, 2);
        // Read through the layer's sink: the read-only view tags the bitmap with a colour context,
        // which needs the imaging library of Windows.
        var ftLayer = (PaintDotNet.FileTypes.IFileTypeBitmapLayer<PaintDotNet.Imaging.ColorBgra32>)layers[1];
        using (PaintDotNet.FileTypes.IFileTypeBitmapSink<PaintDotNet.Imaging.ColorBgra32> bitmap = ftLayer.GetBitmap())
        using (PaintDotNet.FileTypes.IFileTypeBitmapLock<PaintDotNet.Imaging.ColorBgra32> bitmapLock = bitmap.Lock(new RectInt32(0, 0, 3, 2), PaintDotNet.Imaging.BitmapLockOptions.Read))
        {
            PaintDotNet.Imaging.BitmapLockExtensions.AsRegionPtr(bitmapLock).CopyTo(pixels.AsRegionPtr().Cast<PaintDotNet.Imaging.ColorBgra32>());
        }

        Assert.Equal(ColorBgra.FromBgra(1, 2, 3, 128).Bgra, pixels[2, 1].Bgra);
        Assert.Equal(0u, pixels[0, 0].Bgra);
    }

    [Fact]
    public void FlattenFunctionReplacesTheDocumentKeepsTheSelectionAndUndoPutsTheLayersBack()
    {
        Document document = new(2, 2);
        document.Layers.Add(Filled(2, 2, ColorBgra.FromBgra(0, 0, 255, 255)));
        document.Layers.Add(Filled(2, 2, ColorBgra.FromBgra(0, 0, 0, 0)));
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(0, 0, 1, 2), SelectionCombineMode.Replace);

        HistoryMemento? flatten = new FlattenFunction().Execute(workspace);

        Assert.NotSame(document, workspace.Document);
        Assert.Single(workspace.Document.Layers);
        Assert.Equal(ColorBgra.FromBgra(0, 0, 255, 255).Bgra, ((BitmapLayer)workspace.Document.Layers[0]).Surface[1, 1].Bgra);
        Assert.Equal(new RectInt32(0, 0, 1, 2), workspace.Selection.GetBounds());

        flatten!.PerformUndo(null);
        Assert.Same(document, workspace.Document);
        Assert.Equal(2, document.Layers.Count);
        Assert.Equal(new RectInt32(0, 0, 1, 2), workspace.Selection.GetBounds());
    }

    [Fact]
    public void RotateLayer180FunctionDeselectsTurnsTheLayerAndUndoRestoresBoth()
    {
        Document document = new(2, 1);
        BitmapLayer layer = Filled(2, 1, ColorBgra.FromBgra(1, 0, 0, 255));
        layer.Surface[1, 0] = ColorBgra.FromBgra(2, 0, 0, 255);
        document.Layers.Add(layer);
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(0, 0, 1, 1), SelectionCombineMode.Replace);

        HistoryMemento rotate = new RotateLayer180Function(0).Execute(workspace)!;

        Assert.True(workspace.Selection.IsEmpty);
        Assert.Equal(2, layer.Surface[0, 0].B);
        Assert.Equal(1, layer.Surface[1, 0].B);

        rotate.PerformUndo(null);
        Assert.Equal(1, layer.Surface[0, 0].B);
        Assert.Equal(2, layer.Surface[1, 0].B);
        Assert.Equal(new RectInt32(0, 0, 1, 1), workspace.Selection.GetBounds());
    }

    [Fact]
    public void EraseSelectionClearsOnlySelectedPixelsDeselectsAndUndoesInOneStep()
    {
        Document document = new(2, 1);
        document.Layers.Add(Filled(2, 1, ColorBgra.FromBgra(9, 9, 9, 255)));
        Workspace workspace = new(document);
        workspace.Selection.SetContinuation(new RectDouble(1, 0, 1, 1), SelectionCombineMode.Replace);
        Surface surface = ((BitmapLayer)document.Layers[0]).Surface;

        HistoryMemento? erase = new EraseSelectionFunction().Execute(workspace);

        Assert.Equal(0u, surface[1, 0].Bgra);
        Assert.Equal(ColorBgra.FromBgra(9, 9, 9, 255).Bgra, surface[0, 0].Bgra);
        Assert.True(workspace.Selection.IsEmpty);

        erase!.PerformUndo(null);
        Assert.Equal(ColorBgra.FromBgra(9, 9, 9, 255).Bgra, ((BitmapLayer)document.Layers[0]).Surface[1, 0].Bgra);
        Assert.Equal(new RectInt32(1, 0, 1, 1), workspace.Selection.GetBounds());
    }

    [Fact]
    public void DeselectRecordsNothingWithoutASelectionAndItsUndoReselects()
    {
        Workspace workspace = new(new Document(4, 4));
        Assert.Null(new DeselectFunction().Execute(workspace));

        workspace.Selection.SetContinuation(new RectDouble(1, 1, 2, 2), SelectionCombineMode.Replace);
        HistoryMemento? deselect = new DeselectFunction().Execute(workspace);
        Assert.True(workspace.Selection.IsEmpty);

        deselect!.PerformUndo(null);
        Assert.Equal(new RectInt32(1, 1, 2, 2), workspace.Selection.GetBounds());
    }
#endif
}
