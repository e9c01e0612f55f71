using System.Drawing;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Command;
using PaintDotNet.Annotation.Label;
using PaintDotNet.Annotation.Measure;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using Xunit;

namespace Editor.Tests;

public class AnnotationTests
{
    [Fact]
    public void LineLengthAtAKnownScale()
    {
        var line = new MeasureLine(null, new Point(10, 10), new Point(40, 50)) { unitLength = 0.5 };
        Assert.Equal(50.0, line.PixelLength, 6);
        Assert.Equal(25.0, line.PhysicalLength, 6);
    }
}
