using OpenCvSharp;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.DedicatedAnalysis;
using PaintDotNet.Base.Functionodel;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using Inclusions = PaintDotNet.Base.DedicatedAnalysis.Inclusions;
using Porosity = PaintDotNet.Base.DedicatedAnalysis.Porosity;

namespace PaintDotNet;

/// <summary>
/// Runs the add-on's inclusion ratings and porosity analyses (PaintDotNet.Base.DedicatedAnalysis)
/// on a document's composite image, at the document's calibration (microns per pixel), and gives
/// their result table as a result set. The image is made binary as the standards' settings ask
/// (a threshold of their own when autoThreshold is off, else Otsu's): the dark objects black on
/// white, which is what generateReport reads. The fields are the recognition areas drawn on the
/// document's annotation canvas, or the whole image where none is.
/// </summary>
internal static class DedicatedAnalysisRunner
{
    /// <summary>
    /// The inclusion rating methods, by standard and method, each made for a pixel length in microns.
    /// </summary>
    public static readonly (string Text, Func<double, Inclusions.MethodOfAssessment> Create)[] InclusionMethods =
    [
        ("GB/T 10561-2005, method A", px => new Inclusions.Standard.GBT10561_2005.TypesOfAssessment.MethodA(px)),
        ("GB/T 10561-2005, method B", px => new Inclusions.Standard.GBT10561_2005.TypesOfAssessment.MethodB(px)),
        ("ISO 4967:1998, method A", px => new Inclusions.Standard.ISO4967_1998.TypesOfAssessment.MethodA(px)),
        ("ISO 4967:1998, method B", px => new Inclusions.Standard.ISO4967_1998.TypesOfAssessment.MethodB(px)),
        ("JIS G 0555:2003, method A", px => new Inclusions.Standard.JISG0555_2003.TypesOfAssessment.MethodA(px)),
        ("JIS G 0555:2003, method B", px => new Inclusions.Standard.JISG0555_2003.TypesOfAssessment.MethodB(px)),
        ("ASTM E45, method A", px => new Inclusions.Standard.ASTME45.MethodA(px)),
        ("ASTM E45, method B", px => new Inclusions.Standard.ASTME45.MethodB(px)),
        ("ASTM E45, method C", px => new Inclusions.Standard.ASTME45.MethodC(px)),
        ("ASTM E45, method D", px => new Inclusions.Standard.ASTME45.MethodD(px)),
        ("ASTM E45, method E", px => new Inclusions.Standard.ASTME45.MethodE(px)),
        ("EN 10247:2007, method K", px => new Inclusions.Standard.EN10247_2007.TypesOfAssessment.MethodK(px)),
        ("EN 10247:2007, method M", px => new Inclusions.Standard.EN10247_2007.TypesOfAssessment.MethodM(px)),
        ("EN 10247:2007, method P", px => new Inclusions.Standard.EN10247_2007.TypesOfAssessment.MethodP(px)),
    ];

    public static readonly (string Text, Func<double, Porosity.MethodOfAssessment> Create)[] PorosityMethods =
    [
        ("GB/T 37787", px => new Porosity.Standard.TypesOfAssessment.MethodOfGBT37787(px)),
        ("PV 6093", px => new Porosity.Standard.TypesOfAssessment.MethodOfPV6093(px)),
        ("VDG P 202", px => new Porosity.Standard.TypesOfAssessment.MethodOfVDGP202(px)),
        ("VW 50093", px => new Porosity.Standard.TypesOfAssessment.MethodOfVM50093(px)),
    ];

    /// <summary>
    /// Runs an inclusion rating, which becomes the active method (the one the inclusion tools
    /// work with); the inclusions found are given out for the canvas to show.
    /// </summary>
    public static DedicatedAnalysisResultSet RunInclusions(Document document, GraphicsList graphicsList, string imageName, Inclusions.MethodOfAssessment method, out List<Inclusions.Model.Inclusion> inclusions)
    {
        Inclusions.MethodOfAssessment.activeMethod = method;
        Inclusions.InclusionsGlobalSettings settings = method.inclusionsStandard.globalSettings;
        using Mat original = GetImage(document);
        Mat binary = GetBinary(original, settings.autoThreshold, settings.binaryThreshold);
        Inclusions.MethodOfAssessment.AnalysisResult result = method.generateReport(original, binary, GetRecognitionAreas(graphicsList), 0, 0, 0, 0, settings.rollingDirection);
        inclusions = result.inclusions;
        return new AnalysisResultSet(result.getResultHead(), result.resultBody.Select(r => (r.Key.name, r.Value)), imageName);
    }

    public static DedicatedAnalysisResultSet RunPorosity(Document document, GraphicsList graphicsList, string imageName, Porosity.MethodOfAssessment method, PorosityConfig porosityConfig, out List<Porositys> pores)
    {
        Porosity.MethodOfAssessment.activeMethod = method;
        Porosity.PorositysGlobalSettings settings = method.porositysStandard.globalSettings;
        using Mat original = GetImage(document, true);
        using Mat bgr = original.CvtColor(ColorConversionCodes.BGRA2BGR);
        Mat binary = GetBinary(bgr, settings.autoThreshold, settings.binaryThreshold);
        List<System.Drawing.RectangleF> areas = GetRecognitionAreas(graphicsList);
        Porosity.MethodOfAssessment.AnalysisResult result = method.generateReport(original, binary, original, areas, areas.Select(_ => (object)"ViewRectangle").ToList(), new List<PaintDotNet.Base.Functionodel.PhaseModel>(), porosityConfig, true);
        pores = result.porositys;
        return new AnalysisResultSet(result.getResultHead(), result.resultBody.Select(r => (r.Key.name, r.Value)), imageName);
    }

    /// <summary>
    /// A result set as the sheet OfficeFileHandleHelper.SaveTempDataToExcel writes: its head, then
    /// its rows, under the analysis's name and the image's.
    /// </summary>
    public static PaintDotNet.Base.Functionodel.ExportProjectModel ToExportModel(string tagName, string imageName, DedicatedAnalysisResultSet resultSet)
    {
        List<string> head = resultSet.getResultSetHead();
        List<List<string>> data = [head, .. resultSet.getResultSet().Select(row => head.Select(h => row.TryGetValue(h, out object? value) ? value?.ToString() ?? string.Empty : string.Empty).ToList())];
        return new PaintDotNet.Base.Functionodel.ExportProjectModel { tagName = tagName, picName = imageName, dataList = data };
    }

    /// <summary>
    /// The Word report of an analysis (OfficeFileHandleHelper.CreateAnalysisReportInclusion, through
    /// Office): the result table written into a workbook made from the formula workbook beside the
    /// report's template, then a copy of the template, in the save folder, with its bookmarks filled
    /// from the report's settings (AnalyzeSettingModel) and the images. The settings are kept per
    /// analysis as Config\Default\AnalyzeSetting\&lt;kind&gt;.xml; their analyzeClassify names the
    /// files, the analysis's title where the settings leave it empty.
    /// </summary>
    public static void CreateReport(AnalyzeSettingModel settings, string title, string imageName, DedicatedAnalysisResultSet resultSet, List<System.Drawing.Bitmap> images, double micronsPerPixel, decimal gainMultiple)
    {
        if (string.IsNullOrEmpty(settings.analyzeClassify))
        {
            settings.analyzeClassify = title;
        }

        List<List<List<string>>> sheets = [ToExportModel(title, imageName, resultSet).dataList];
        OfficeFileHandleHelper.CreateAnalysisReportInclusion(settings, sheets, images, null, micronsPerPixel, 1, gainMultiple);
    }

    /// <summary>
    /// The recognition areas drawn on the canvas (DrawRecognitionAreaDrawObject), the first drawn
    /// first; the canvas holds them in document pixels, the coordinates of the image analysed.
    /// </summary>
    private static List<System.Drawing.RectangleF> GetRecognitionAreas(GraphicsList graphicsList)
    {
        return graphicsList.GetDrawToolTypeList(DrawToolType.InclusionDrawRecognitionArea).Select(o => o.Rectangle).Reverse().ToList();
    }

    /// <summary>
    /// The document's composite as a BGR image, or BGRA (the porosity analyses take the image's
    /// area from its alpha).
    /// </summary>
    private static unsafe Mat GetImage(Document document, bool alpha = false)
    {
        using Surface composite = document.CreateCompositeSurface();
        using Mat bgra = Mat.FromPixelData(composite.Height, composite.Width, MatType.CV_8UC4, (IntPtr)composite.Scan0.VoidStar, composite.Stride);
        return alpha ? bgra.Clone() : bgra.CvtColor(ColorConversionCodes.BGRA2BGR);
    }

    private static Mat GetBinary(Mat original, bool autoThreshold, int threshold)
    {
        using Mat gray = original.CvtColor(ColorConversionCodes.BGR2GRAY);
        using Mat binary = new();
        Cv2.Threshold(gray, binary, threshold, 255, autoThreshold ? ThresholdTypes.Binary | ThresholdTypes.Otsu : ThresholdTypes.Binary);
        return binary.CvtColor(ColorConversionCodes.GRAY2BGR);
    }

    /// <summary>
    /// A result table as a result set: one row a field of view, keyed by the table's head; a row
    /// the standard gives without the shared columns (image, field) gets them in front.
    /// </summary>
    internal sealed class AnalysisResultSet
        : DedicatedAnalysisResultSet
    {
        private readonly List<string> head;
        private readonly List<Dictionary<string, object>> rows = new();

        public AnalysisResultSet(List<string> head, IEnumerable<(string Field, List<string> Values)> body, string imageName)
        {
            this.head = head;

            foreach (var (field, values) in body)
            {
                List<string> cells = values.Count == head.Count ? values : [imageName, field, .. values];
                Dictionary<string, object> row = new();

                for (int i = 0; i < head.Count && i < cells.Count; ++i)
                {
                    row[head[i]] = cells[i];
                }

                this.rows.Add(row);
            }
        }

        public override List<string> getResultSetHead() => this.head;

        public override List<Dictionary<string, object>> getResultSet() => this.rows;
    }
}
