#if DOCUMENT_MODEL_IN_BUILD
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using PaintDotNet.Threading.Tasks;
using Xunit;

namespace Editor.Tests;

public class DocumentModelTests
{
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
        public TaskManager TaskManager => throw new NotSupportedException();
        public IWin32Window? Window => null;
        public IDisposable CreateWaitCursorChanger() => new MemoryStream();
    }

    private static BitmapLayer Filled(int width, int height, ColorBgra color)
    {
        BitmapLayer layer = new(width, height);
        layer.Surface.Fill(color);
        return layer;
    }

    [Fact]
    public void UndoThenRedoRestoresPixelsAndLayers()
    {
        Document document = new(2, 2);
        document.Layers.Add(Filled(2, 2, ColorBgra.FromBgra(0, 0, 255, 255)));
        Workspace workspace = new(document);
        HistoryStack history = new();

        // step 1: a new layer above the first
        document.Layers.Insert(1, Filled(2, 2, ColorBgra.FromBgra(0, 0, 0, 0)));
        history.PushNewMemento(new NewLayerHistoryMemento(null, null, workspace, 1));

        // step 2: paint a pixel of the new layer
        BitmapHistoryMemento paint = new(null, null, workspace, 1);
        ((BitmapLayer)document.Layers[1]).Surface[1, 1] = ColorBgra.FromBgra(255, 0, 0, 255);
        history.PushNewMemento(paint);

        history.StepBackward(workspace);
        Assert.Equal(0u, ((BitmapLayer)document.Layers[1]).Surface[1, 1].Bgra);
        history.StepBackward(workspace);
        Assert.Single(document.Layers);
        Assert.Equal(ColorBgra.FromBgra(0, 0, 255, 255).Bgra, ((BitmapLayer)document.Layers[0]).Surface[1, 1].Bgra);

        history.StepForward(workspace);
        history.StepForward(workspace);
        Assert.Equal(2, document.Layers.Count);
        Assert.Equal(ColorBgra.FromBgra(255, 0, 0, 255).Bgra, ((BitmapLayer)document.Layers[1]).Surface[1, 1].Bgra);
        Assert.Empty(history.RedoStack);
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
        Assert.Equal(100, c.G);         // x * 255 / 255
        Assert.Equal(0, c.R);           // x * 0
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

        using Document cropped = CropToSelectionFunction.Crop(document, new RectInt32(1, 0, 2, 2));
        BitmapLayer c = (BitmapLayer)cropped.Layers[0];
        Assert.Equal(new SizeInt32(2, 2), cropped.Size);
        Assert.Equal(10, c.Surface[0, 0].B);
        Assert.Equal(21, c.Surface[1, 1].B);

        layer.Rotate180();
        Assert.Equal(21, layer.Surface[0, 0].B);
        Assert.Equal(0, layer.Surface[2, 1].B);
        Assert.Equal(11, layer.Surface[1, 0].B);
        Assert.Equal(10, layer.Surface[1, 1].B);
    }
}
#endif
