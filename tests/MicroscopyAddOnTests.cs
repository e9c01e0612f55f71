using PaintDotNet;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.DedicatedAnalysis;
using PaintDotNet.Annotation.Measure;
using PaintDotNet.HistoryFramework;
using PaintDotNet.HistoryFunctions;
using PaintDotNet.HistoryMementos;
using PaintDotNet.Rendering;
using Xunit;
using DrawingPoint = System.Drawing.Point;
using DrawingPointF = System.Drawing.PointF;
using DrawingRectangleF = System.Drawing.RectangleF;

namespace Editor.Tests;

// The add-on as the main window joins it: the canvas (a Windows Forms control) does not load
// here, so what the workspace hands it and does with its requests is called directly.
public class MicroscopyAddOnTests
{
    private sealed class Workspace(Document document) : IHistoryWorkspace
    {
        public Document Document { get; set; } = document;
        public Selection Selection { get; } = new();
        public Layer ActiveLayer => Document.Layers[ActiveLayerIndex];
        public int ActiveLayerIndex { get; set; }
    }

    private static readonly uint White = ColorBgra.FromBgra(255, 255, 255, 255).Bgra;
    private static readonly uint Black = ColorBgra.FromBgra(0, 0, 0, 255).Bgra;

    private static (Document, Surface) BlackDocument(int width, int height)
    {
        Document document = new(width, height);
        BitmapLayer layer = new(width, height);
        layer.Surface.Fill(ColorBgra.FromBgra(0, 0, 0, 255));
        document.Layers.Add(layer);
        return (document, layer.Surface);
    }

    [Fact]
    public void ALineMeasuredOnAnImageOf2540DpiIsTenMicronsAPixel()
    {
        (Document document, _) = BlackDocument(100, 100);
        document.Resolution = new Resolution(2540, 2540, MeasurementUnit.Inch);

        Dictionary<MeasurementUnit, double> measureInfo = AnnotationCanvasInputs.GetMeasureInfo(document);
        var line = new MeasureLine(null!, new DrawingPoint(10, 10), new DrawingPoint(40, 50)) { unitLength = measureInfo[MeasurementUnit.Micron] };

        Assert.Equal(50.0, line.PixelLength, 6);
        Assert.Equal(500.0, line.PhysicalLength, 6);
        Assert.Equal(1.0, measureInfo[MeasurementUnit.Pixel]);
    }

    [Fact]
    public void ABinaryAddRectangleRequestPaintsTheLayerAndUndoPutsItBack()
    {
        (Document document, Surface surface) = BlackDocument(10, 10);
        Workspace workspace = new(document);
        HistoryStack history = new();

        var add = new AnnotationActionFunction("BinaryActionAddRectangle", null, new DrawingRectangleF(2, 2, 4, 3), 1, 1);
        history.PushNewMemento(add.Execute(workspace)!);

        Assert.Equal(White, surface[2, 2].Bgra);
        Assert.Equal(White, surface[5, 4].Bgra);
        Assert.Equal(Black, surface[6, 4].Bgra);
        Assert.Equal(Black, surface[5, 5].Bgra);

        history.StepBackward(workspace);
        Assert.Equal(Black, ((BitmapLayer)document.Layers[0]).Surface[2, 2].Bgra);
    }

    [Fact]
    public void ChoosingAtAPointKeepsOnlyTheObjectThereAndDeletingAtAPointClearsIt()
    {
        (Document document, Surface surface) = BlackDocument(20, 10);
        Workspace workspace = new(document);
        new AnnotationActionFunction("BinaryActionAddRectangle", null, new DrawingRectangleF(1, 1, 3, 3), 1, 1).Execute(workspace);
        new AnnotationActionFunction("BinaryActionAddRectangle", null, new DrawingRectangleF(10, 1, 3, 3), 1, 1).Execute(workspace);

        new AnnotationActionFunction("BinaryActionChoise", [new DrawingPointF(2, 2)], default, 1, 1).Execute(workspace);
        Assert.Equal(White, surface[2, 2].Bgra);
        Assert.Equal(Black, surface[11, 2].Bgra);

        new AnnotationActionFunction("BinaryActionDelete", [new DrawingPointF(3, 3)], default, 1, 1).Execute(workspace);
        Assert.Equal(Black, surface[1, 1].Bgra);

        // A request that does not touch pixels records nothing.
        Assert.Null(new AnnotationActionFunction("RefreshLabelListDialog", null, default, 1, 1).Execute(workspace));
    }

    [Fact]
    public void TheInclusionRatingOfTheMenuRatesOnlyTheRecognitionAreaDrawnOnTheCanvasOrElseTheWholeImage()
    {
        // Two dark grey stringers (the colour of type A), 4 x 150 px along the rolling direction the
        // standard's settings hold (portrait), at 1 micron a pixel (25400 dpi) and far apart: type
        // A, fine series; one alone rates 1, the two together 1.5.
        Document document = new(300, 300);
        BitmapLayer layer = new(300, 300);
        layer.Surface.Fill(ColorBgra.FromBgra(255, 255, 255, 255));
        layer.Surface.Fill(new RectInt32(140, 60, 4, 150), ColorBgra.FromBgra(169, 169, 169, 255));
        layer.Surface.Fill(new RectInt32(260, 60, 4, 150), ColorBgra.FromBgra(169, 169, 169, 255));
        document.Layers.Add(layer);
        document.Resolution = new Resolution(25400, 25400, MeasurementUnit.Inch);
        var (_, create) = DedicatedAnalysisRunner.InclusionMethods[0];

        // The area as the recognition-area tool leaves it in the canvas's list: dragged from
        // (200, 250) up and left to (100, 20), in document pixels, then normalized.
        GraphicsList graphicsList = new();
        DrawRecognitionAreaDrawObject area = new(200, 250, 1, 1);
        graphicsList.Add(area);
        area.MoveHandleTo(new DrawingPoint(100, 20), 5);
        area.Normalize();

        double micronsPerPixel = AnnotationCanvasInputs.GetMeasureInfo(document)[MeasurementUnit.Micron];
        var inArea = DedicatedAnalysisRunner.RunInclusions(document, graphicsList, "bars.png", create(micronsPerPixel), out _);
        List<string> head = inArea.getResultSetHead();
        Dictionary<string, object> row = Assert.Single(inArea.getResultSet());
        Assert.Equal("bars.png", row[head[0]]);
        Assert.Equal("1", row[head[2]]);
        Assert.Equal("0", row[head[3]]);

        var whole = DedicatedAnalysisRunner.RunInclusions(document, new GraphicsList(), "bars.png", create(micronsPerPixel), out _);
        row = Assert.Single(whole.getResultSet());
        Assert.Equal("1.5", row[whole.getResultSetHead()[2]]);
    }

    // The Word report of the menu's last analysis starts with its table written into a workbook
    // made from the formula workbook beside the report's template, and is named by the analysis's
    // title where the report's settings name none. Without that workbook no report is begun; with
    // it the report goes on to Office (COM), which runs only on Windows.
    [Fact]
    public void AnAnalysisReportStartsWithTheFormulaWorkbookBesideItsTemplate()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        string templates = Directory.CreateDirectory(Path.Combine(dir, "templates")).FullName;
        string reports = Directory.CreateDirectory(Path.Combine(dir, "reports")).FullName;
        File.WriteAllBytes(Path.Combine(templates, "report.docx"), []);
        var resultSet = new DedicatedAnalysisRunner.AnalysisResultSet(["Image", "Field", "A"], [("1", ["1"])], "bar.png");
        var settings = new PaintDotNet.Base.Functionodel.AnalyzeSettingModel { modulePath = Path.Combine(templates, "report.docx"), savePath = reports };

        DedicatedAnalysisRunner.CreateReport(settings, "GB/T 10561", "bar.png", resultSet, [], 1, 1);
        Assert.Equal("GB/T 10561", settings.analyzeClassify);
        Assert.Empty(Directory.GetFiles(reports));

        if (!OperatingSystem.IsWindows())
        {
            // The report writer names the formula workbook with Windows's separator.
            File.WriteAllBytes(templates + "\\公式.xlsx", []);
            Assert.Throws<PlatformNotSupportedException>(() => DedicatedAnalysisRunner.CreateReport(settings, "GB/T 10561", "bar.png", resultSet, [], 1, 1));
        }
    }

    [Fact]
    public void ANewImageIsNamedByTheRuleAndItsNumberMovesOnOnceSaved()
    {
        AnnotationCanvasInputs.SettingsDirectory = Directory.CreateTempSubdirectory().FullName;
        var config = new PaintDotNet.Base.SettingModel.ConfigModel { NameFormat = "%P%I%E", NamePrefix = "S-", ContinueNum = 7, NumberNum = 3 };

        Assert.Equal("S-00750", AnnotationCanvasInputs.GetNewImageName(config, 50));

        AnnotationCanvasInputs.AdvanceImageNumber(config);
        var saved = PaintDotNet.Base.CommTool.XmlSerializeHelper.Load<PaintDotNet.Base.SettingModel.ConfigModel>(AnnotationCanvasInputs.GetSettingsPath("Config", null));
        Assert.Equal("S-00850", AnnotationCanvasInputs.GetNewImageName(saved, 50));
    }
}
