using PaintDotNet.Annotation.View.Document;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.HistoryFunctions;
using System.Drawing;

namespace PaintDotNet.Controls;

/// <summary>
/// What the workspace gives the annotation add-on's canvas: the document's flattened image
/// (made again whenever the document's pixels change), its calibration and the add-on's settings
/// models; and the canvas's pixel requests, each applied to the active layer as one history step.
/// </summary>
internal partial class DocumentWorkspace
{
    private static ConfigModel? annotationConfig;
    private Surface? annotationImageSurface;
    private Bitmap? annotationImage;
    private readonly List<Layer> annotationLayers = new();

    /// <summary>
    /// The add-on's configuration (the unit measurements are shown in and the names of the style
    /// files), read once for all documents.
    /// </summary>
    internal static ConfigModel AnnotationConfig => annotationConfig ??= AnnotationCanvasInputs.LoadOrCreate<ConfigModel>("Config", null);

    partial void OnAnnotationCanvasCreated()
    {
        ConfigModel config = AnnotationConfig;
        AnnotationCanvas canvas = this.annotationCanvas;
        canvas.LabelStyleModel = AnnotationCanvasInputs.LoadOrCreate<LabelStyleModel>("LabelStyle", config.LabelStyle);
        canvas.MeasureStyleModel = AnnotationCanvasInputs.LoadOrCreate<MeasureStyleModel>("MeasurementStyle", config.MeasurementStyle);
        canvas.RulerStyleModel = AnnotationCanvasInputs.LoadOrCreate<RulerModel>("RulerStyle", config.RulerStyle);
        canvas.WatermarkModel = AnnotationCanvasInputs.LoadOrCreate<WatermarkModel>("Watermark", config.Watermark);
        canvas.WorkTypeStyleModel = AnnotationCanvasInputs.LoadOrCreate<WorkTypeStyleModel>("WorkType", config.WorkType);
        canvas.UnitsDictionary = AnnotationCanvasInputs.GetUnitsDictionary();
        canvas.UnitSymbolsDictionary = AnnotationCanvasInputs.GetUnitSymbolsDictionary();
        canvas.MeasurementUnit = System.Enum.IsDefined(typeof(MeasurementUnit), config.Unit) ? (MeasurementUnit)config.Unit : MeasurementUnit.Micron;
        canvas.ActionRequested += OnAnnotationActionRequested;

        this.DocumentChanging += (_, e) =>
        {
            if (e.OldValue is not null)
            {
                e.OldValue.RendererInvalidated -= OnAnnotationDocumentInvalidated;
            }
        };

        this.DocumentChanged += (_, _) =>
        {
            if (this.document is not null)
            {
                this.document.RendererInvalidated += OnAnnotationDocumentInvalidated;
            }

            UpdateAnnotationCanvasImage();
        };
    }

    private void OnAnnotationDocumentInvalidated(object? sender, DocumentRendererInvalidatedEventArgs e)
    {
        UpdateAnnotationCanvasImage();
    }

    private void OnAnnotationLayerInvalidated(object? sender, EventArgs e)
    {
        UpdateAnnotationCanvasImage();
    }

    /// <summary>
    /// Follows the pixels of the document's layers (a layer's pixel changes reach only the layer's
    /// own Invalidated event).
    /// </summary>
    private void HookAnnotationLayers()
    {
        foreach (Layer layer in this.annotationLayers)
        {
            layer.Invalidated -= OnAnnotationLayerInvalidated;
        }

        this.annotationLayers.Clear();

        if (this.document is not null)
        {
            foreach (Layer layer in this.document.Layers)
            {
                layer.Invalidated += OnAnnotationLayerInvalidated;
                this.annotationLayers.Add(layer);
            }
        }
    }

    /// <summary>
    /// Gives the canvas the document's composite image and the calibration at its resolution, and
    /// follows the layers it is made of.
    /// </summary>
    private void UpdateAnnotationCanvasImage()
    {
        HookAnnotationLayers();
        Surface? oldSurface = this.annotationImageSurface;
        Bitmap? oldImage = this.annotationImage;

        if (this.document is null)
        {
            this.annotationImageSurface = null;
            this.annotationImage = null;
        }
        else
        {
            this.annotationImageSurface = this.document.CreateCompositeSurface();
            this.annotationImage = this.annotationImageSurface.CreateAliasedBitmap();
            this.annotationCanvas.MeasureInfo = AnnotationCanvasInputs.GetMeasureInfo(this.document);
        }

        this.annotationCanvas.DocumentImage = this.annotationImage;
        oldImage?.Dispose();
        oldSurface?.Dispose();
    }

    private void OnAnnotationActionRequested(object? sender, AnnotationCanvasActionEventArgs e)
    {
        if (this.document is null || !AnnotationActionFunction.IsPixelAction(e.Action))
        {
            return;
        }

        // The extract tool hands over the pointer's place in the canvas, the others document points.
        List<PointF>? points = e.Points;

        if (e.Action == nameof(AnnotationCanvas.BinaryActionExtract) && points is not null)
        {
            points = points.Select(p => (PointF)this.annotationCanvas.GetScalePoint(p)).ToList();
        }

        AnnotationActionFunction function = new(e.Action, points, e.Rectangle, this.annotationCanvas.SegmentationWidth, this.annotationCanvas.ConnectionWidth);
        e.Handled = ApplyFunction(function) == HistoryFunctionResult.Success;
    }

    /// <summary>
    /// The name the save dialog proposes for a new image: the add-on's naming rule.
    /// </summary>
    private string GetNewImageName()
    {
        return AnnotationCanvasInputs.GetNewImageName(AnnotationConfig, this.annotationCanvas.GainMultiple);
    }

    private void OnSaved(bool wasNew)
    {
        if (wasNew)
        {
            AnnotationCanvasInputs.AdvanceImageNumber(AnnotationConfig);
        }
    }
}
