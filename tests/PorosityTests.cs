/*
 * Three porosity analyses are run on small synthetic OpenCV images: particle finding through a
 * minimal standard, the GB/T 37787 method A conclusion over phase masks, and the PV 6093 report
 * for an oval field. Each image is drawn with Cv2 calls, so every expected count, size and area
 * follows from the drawn shapes.
 */
using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Porosity;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Standard.TypesOfAssessment;
using Xunit;

namespace Editor.Tests;

// Porosity rating through OpenCvSharp4 on Linux (libOpenCvSharpExtern needs libgtk-3-0).
public class PorosityTests
{
    /// <summary>
    /// Empty overrides of the standard's two hooks leave only what identifyParticles itself finds
    /// to be checked.
    /// </summary>
    private sealed class Standard : PorositysStandard
    {
        public override void determineType(Porositys porosity) { }
        public override void edgeErrorsCorrection(List<Porositys> porositys) { }
    }

    [Fact]
    public void DarkPoresBecomeOneParticleEachAndASpeckInsideDoesNotCount()
    {
        using var field = new Mat(100, 120, MatType.CV_8UC1, Scalar.All(255));
        Cv2.Rectangle(field, new Rect(10, 10, 30, 20), Scalar.All(0), -1);   // 30 x 20 pore
        Cv2.Rectangle(field, new Rect(20, 15, 5, 5), Scalar.All(255), -1);   // bright speck inside it
        Cv2.Circle(field, new Point(80, 60), 10, Scalar.All(30), -1);         // round pore

        List<Particle> particles = new Standard().identifyParticles(field);

        // The bright speck inside the first pore does not split it, and the grey-30 circle counts
        // as dark, so there are two particles.
        Assert.Equal(2, particles.Count);
        Particle rect = particles.Single(p => p.rectProfile.X < 50);
        // The pore spans columns 10 to 39 and rows 10 to 29, so the distances are 39 − 10 = 29 and
        // 29 − 10 = 19, not the Rect's 30 and 20.
        Assert.Equal(29, rect.horizontalDistance);
        Assert.Equal(19, rect.verticalDistance);
    }

    [Fact]
    public void AManualResultMeasuresEachPhaseOnItsOwnMask()
    {
        // A 10 x 10 field with two phases of 30 and 20 opaque pixels gives 50 of phase area, 50 %.
        using var field = new Mat(10, 10, MatType.CV_8UC4, Scalar.All(255));
        using var phaseA = new Mat(10, 10, MatType.CV_8UC4, Scalar.All(0));
        using var phaseB = new Mat(10, 10, MatType.CV_8UC4, Scalar.All(0));
        Cv2.Rectangle(phaseA, new Rect(0, 0, 3, 10), Scalar.All(255), -1);
        Cv2.Rectangle(phaseB, new Rect(5, 0, 2, 10), Scalar.All(255), -1);
        // The one field Mat serves as both the original and the binary image, so the opaque pixels
        // counted are only those in the phase masks.
        var result = new MethodOfGBT37787.GBT37787MethodAResult
        {
            isOne = true, oldMat = field, binaryMat = field,
            phaseModels = [new() { name = "a", mat = phaseA }, new() { name = "b", mat = phaseB }],
        };

        List<string> conclusion = new MethodOfGBT37787(1.0).buildResultConclusion([result], null!);

        Assert.Equal(50.0, Convert.ToDouble(conclusion[0]), 6);
        Assert.Equal(50.0, Convert.ToDouble(conclusion[1]), 6);
    }

    [Fact]
    public void AnOvalFieldOf100By100PxMeasuresTheEllipseInsideIt()
    {
        // No pores and no rating settings: the oval field's area is π · 50 · 50 at 1 micron a pixel.
        using var image = new Mat(100, 100, MatType.CV_8UC3, Scalar.All(0));
        var result = new MethodOfPV6093(1.0).generateReport(image, image, image,
            new List<System.Drawing.RectangleF> { new(0, 0, 100, 100) }, new List<object> { "ViewOval" }, null, null, false);

        // The area is the second entry of the single result row: π · 2500 ≈ 7853.98.
        Assert.Equal(Math.PI * 2500, Convert.ToDouble(Assert.Single(result.resultBody.Values)[1]), 6);
    }
}
