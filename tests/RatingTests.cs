using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.GBT10561_2005.TypesOfAssessment;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.TypesOfAssessment;
using Xunit;
using ASTM = PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.ASTME45;
using EN = PaintDotNet.Base.DedicatedAnalysis.Inclusions.Standard.EN10247_2007.TypesOfAssessment;
using Field = PaintDotNet.Base.DedicatedAnalysis.Inclusions.MethodOfAssessment.AnalysisResult.FieldOfView;

namespace Editor.Tests;

// Inclusion rating through the standard's own method, on a synthetic binary image.
public class RatingTests
{
    [Fact]
    public void ThinStringerOf150MicronsRatesOneInTheFineSeriesOfTypeA()
    {
        // One dark bar, 150 x 4 px, at 1 micron per pixel: one elongated particle, so type A
        // (no colour votes), width <= 4 is the fine series, and a length of 127 to 260 rates 1.
        using var original = new Mat(300, 300, MatType.CV_8UC1, Scalar.All(255));
        Cv2.Rectangle(original, new Rect(60, 140, 150, 4), Scalar.All(0), -1);
        var binary = new Mat();
        Cv2.CvtColor(original, binary, ColorConversionCodes.GRAY2BGR);

        var method = new MethodA(1.0);
        MethodOfAssessment.AnalysisResult result = method.generateReport(original, binary,
            new List<System.Drawing.RectangleF>(), 0, 0, 0, 0, InclusionsGlobalSettings.RollingDirection.HORIZONTAL);

        Assert.Single(result.inclusions);
        Assert.Equal("A", result.inclusions[0].type.type);
        List<string> ratings = Assert.Single(result.resultBody.Values);
        Assert.Equal(new[] { "1", "0", "0", "0", "0", "0", "0", "0", "0" }, ratings);
    }

    static MethodOfAssessment.AnalysisResult Rate(double micronsPerPixel, Mat original, int isK = 0, int viewNum = 0)
    {
        var binary = new Mat();
        Cv2.CvtColor(original, binary, ColorConversionCodes.GRAY2BGR);
        return new MethodA(micronsPerPixel).generateReport(original, binary, new List<System.Drawing.RectangleF>(),
            isK, viewNum, 0, 0, InclusionsGlobalSettings.RollingDirection.HORIZONTAL);
    }

    [Fact]
    public void BarsInARowCloserThanTheLimitFormOneInclusionAtTwoMicronsAPixel()
    {
        // Three 40 x 3 px bars level with each other, 10 px (20 microns) apart along the rolling
        // direction: within the 40-micron limit, with no sideways offset.
        using var original = new Mat(100, 300, MatType.CV_8UC1, Scalar.All(255));
        for (int x = 20; x < 150; x += 50)
            Cv2.Rectangle(original, new Rect(x, 40, 40, 3), Scalar.All(0), -1);
        Assert.Single(Rate(2.0, original).inclusions);
    }

    [Fact]
    public void KFieldsThatFitAcrossButNotDownRateTheWholeImage()
    {
        // Fields of 200 microns at 1 micron a pixel: one fits across the 300 px, none down the 100.
        using var original = new Mat(100, 300, MatType.CV_8UC1, Scalar.All(255));
        Cv2.Rectangle(original, new Rect(60, 40, 150, 4), Scalar.All(0), -1);
        Assert.Single(Rate(1.0, original, 1, 200).inclusions);
    }

    [Fact]
    public void MethodDAveragesOverAllFieldsOfAllImages()
    {
        // One field rated A fine 0.5 in an image of one field, none in an image of three: 1 in 4.
        var one = new ASTM.MethodD.ASTME45MethodAResult();
        one.resultBody.Add(new Field(), new() { "0.5", "0", "0", "0", "0", "0", "0", "0" });
        var three = new ASTM.MethodD.ASTME45MethodAResult();
        for (int i = 0; i < 3; i++)
            three.resultBody.Add(new Field(), Enumerable.Repeat("0", 8).ToList());
        Assert.Equal(0.25, double.Parse(new ASTM.MethodD(1.0).buildResultConclusion(new() { one, three })[0]));
    }

    // A 1000 x 1000 px image at 2 microns a pixel is 4 square millimetres.
    [Fact]
    public void MethodERatesPerSquareMillimetreOfTheImage()
    {
        var result = new ASTM.MethodE.ASTME45MethodAResult { mat = new Mat(1000, 1000, MatType.CV_8UC1) };
        result.resultBody.Add(new Field(), new() { "1", "0", "0", "0" });
        Assert.Equal(0.25, double.Parse(new ASTM.MethodE(2.0).buildResultConclusion(new() { result })[0]));
    }

    [Fact]
    public void MethodKCountsPerSquareMillimetreOfTheImage()
    {
        var result = new EN.MethodK.EN10247MethodAResult { mat = new Mat(1000, 1000, MatType.CV_8UC1) };
        List<string> row = Enumerable.Repeat("", 20).ToList();
        row[1] = "1";
        result.resultBody.Add(new Field(), row);
        Assert.Equal(0.25, double.Parse(new EN.MethodK(2.0).buildResultConclusion(new() { result })[3]));
    }

    [Fact]
    public void GlobularDotOf5Point6MicronsRatesSeries2Position3InMethodM()
    {
        // One 8 x 8 px dot (7 px across its contour) at 0.8 micron a pixel: one globular particle,
        // class β, diameter 5.6 (series 2) and area 24.6, within series 2's first band up to 25.
        using var original = new Mat(100, 100, MatType.CV_8UC1, Scalar.All(255));
        Cv2.Rectangle(original, new Rect(40, 40, 8, 8), Scalar.All(0), -1);
        var binary = new Mat();
        Cv2.CvtColor(original, binary, ColorConversionCodes.GRAY2BGR);

        MethodOfAssessment.AnalysisResult result = new MethodM(0.8).generateReport(original, binary,
            new List<System.Drawing.RectangleF>(), 0, 0, 0, 0, InclusionsGlobalSettings.RollingDirection.HORIZONTAL);

        Assert.Equal("2,3", Assert.Single(result.resultBody.Values)[5]);
    }
}
