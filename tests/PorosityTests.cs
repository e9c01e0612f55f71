/*
 * Checks porosity measurement through OpenCvSharp. Particle identification on a white field finds
 * one particle per dark pore, and a bright speck inside a pore adds none. A report over an oval
 * field with no pores gives the area of the ellipse.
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
    /// The type and edge-correction steps do nothing, leaving only identifyParticles' own detection
    /// under test.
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

        Assert.Equal(2, particles.Count);
        Particle rect = particles.Single(p => p.rectProfile.X < 50);
        // The filled rectangle covers x 10 to 39 and y 10 to 29, so the distances are 39 − 10 = 29
        // and 29 − 10 = 19.
        Assert.Equal(29, rect.horizontalDistance);
        Assert.Equal(19, rect.verticalDistance);
    }

    [Fact]
    public void AnOvalFieldOf100By100PxMeasuresTheEllipseInsideIt()
    {
        // No pores and no rating settings: the oval field's area is π · 50 · 50 at 1 micron a pixel.
        using var image = new Mat(100, 100, MatType.CV_8UC3, Scalar.All(0));
        var result = new MethodOfPV6093(1.0).generateReport(image, image, image,
            new List<System.Drawing.RectangleF> { new(0, 0, 100, 100) }, new List<object> { "ViewOval" }, null, null, false);

        Assert.Equal(Math.PI * 2500, Convert.ToDouble(Assert.Single(result.resultBody.Values)[1]), 6);
    }
}
