using OpenCvSharp;
using PaintDotNet.Base.DedicatedAnalysis.Porosity;
using PaintDotNet.Base.DedicatedAnalysis.Porosity.Model;
using Xunit;

namespace Editor.Tests;

// Porosity rating through OpenCvSharp4 on Linux (libOpenCvSharpExtern needs libgtk-3-0).
public class PorosityTests
{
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
        Assert.Equal(29, rect.horizontalDistance);
        Assert.Equal(19, rect.verticalDistance);
    }
}
