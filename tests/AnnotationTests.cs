/*
 * Checks the annotation drawing and measuring objects without a surface (null! is passed in its
 * place), with worked figures: lengths, angles, areas and arcs at a set unitLength; handle
 * hit-tests and drags; undo and redo of list commands; and save-and-load round trips. Static state
 * such as the stitching lock type is restored in a finally block, so other tests never see the
 * changed value.
 */
using System.Drawing;
using System.Runtime.Serialization;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Command;
using PaintDotNet.Annotation.ImageCollect;
using PaintDotNet.Annotation.Label;
using PaintDotNet.Annotation.Measure;
using PaintDotNet.Annotation.PhysicalPhaseAction;
using PaintDotNet.Base.CommTool;
using PaintDotNet.Base.SettingModel;
using Xunit;

namespace Editor.Tests;

// The drawing objects are built without a surface (the surface is a Windows Forms control);
// unitLength, the length of one pixel in the current unit, is set by hand.
public class AnnotationTests
{
    [Fact]
    public void MeasuresLengthAngleAndAreaAtAKnownScale()
    {
        // The points differ by 30 and 40 pixels, so the length is sqrt(30² + 40²) = 50 pixels, and
        // 50 × 0.5 = 25 units.
        var line = new MeasureLine(null!, new Point(10, 10), new Point(40, 50)) { unitLength = 0.5 };
        Assert.Equal(50.0, line.PixelLength, 6);
        Assert.Equal(25.0, line.PhysicalLength, 6);

        // The segments from (0,0) to (10,0) and from (0,0) to (0,7) are perpendicular, so the
        // angle at (0,0) is 90 degrees.
        var angle = new MeasureThreePointAngle(null!, 10, 0, true);
        angle.setNextPoint(new Point(0, 0));
        angle.setNextPoint(new Point(0, 7));
        Assert.Equal(90.0, angle.Angle, 6);

        // 10 x 20 pixels at 0.5 unit per pixel is 5 x 10 units: the area takes the square.
        var polygon = new MeasurePolygon(null!, 0, 0, true) { unitLength = 0.5 };
        polygon.setNextPoint(new Point(10, 0));
        polygon.setNextPoint(new Point(10, 20));
        polygon.setNextPoint(new Point(0, 20));
        // The corners are (0,0), (10,0), (10,20) and (0,20). The area is 10 × 20 = 200 pixels,
        // scaled by 0.5² = 0.25 to give 50, and the perimeter is 2 × (10 + 20) = 60.
        Assert.Equal(200.0, polygon.PixelArea, 6);
        Assert.Equal(50.0, polygon.PhysicalArea, 6);
        Assert.Equal(60.0, polygon.PixelCircumference, 6);

        // A half circle of radius 10 through its top point.
        var arc = new MeasureThreePointArc(null!, -10, 0, true) { unitLength = 2 };
        // (-10,0), (0,-10) and (10,0) lie on a circle of radius 10 about (0,0). The half-arc is
        // 10π pixels long, which at 2 units per pixel is 20π.
        arc.setNextPoint(new Point(0, -10));
        arc.setNextPoint(new Point(10, 0));
        Assert.Equal(10.0, arc.PixelRadius, 6);
        Assert.Equal(180.0, arc.ArcAngle, 6);
        Assert.Equal(20 * Math.PI, arc.PhysicalArcLength, 6);

        var edge = new MeasurePointEdgeSize(null!, -10, 0, true);
        edge.setNextPoint(new Point(0, 10));
        edge.setNextPoint(new Point(10, 0));
        edge.setNextPoint(new Point(20, 0));
        // Four points are set here; the test expects PixelDistance to be 10.
        Assert.Equal(10.0, edge.PixelDistance, 6);
    }

    [Fact]
    public void HitTestsAndMovesAHandle()
    {
        var rectangle = new DrawRectangle(null!, 10, 10, 100, 50);
        // (50,30) lies inside (10,10,100,50), so HitTest returns 0; (200,200) lies outside it, so
        // HitTest returns -1.
        Assert.Equal(0, rectangle.HitTest(new Point(50, 30)));
        Assert.Equal(-1, rectangle.HitTest(new Point(200, 200)));

        // Handles answer only while the object is selected; 5 is the bottom-right corner.
        Assert.Equal(0, rectangle.HitTest(new Point(109, 59)));
        rectangle.Selected = true;
        Assert.Equal(5, rectangle.HitTest(new Point(109, 59)));

        // Dragging the bottom-right handle to (200,100) leaves the origin at (10,10) and makes the
        // size 190 × 90.
        rectangle.MoveHandleTo(new Point(200, 100), 5);
        Assert.Equal(new RectangleF(10, 10, 190, 90), rectangle.Rectangle);

        // Dragging the top-left corner past the bottom-right one is set right by Normalize.
        rectangle.MoveHandleTo(new Point(250, 150), 1);
        rectangle.Normalize();
        Assert.Equal(new RectangleF(200, 100, 50, 50), rectangle.Rectangle);

        var line = new DrawLine(null!, 0, 0, 100, 0);
        // A point 3 pixels off the line still hits it, but one 20 pixels off does not.
        Assert.Equal(0, line.HitTest(new Point(50, 3)));
        Assert.Equal(-1, line.HitTest(new Point(50, 20)));
    }

    [Fact]
    public void ResizedShapesReportTheirMovedStartAndCentre()
    {
        // Dragging the first corner of a measured rectangle moves its reported start.
        var measured = (MeasureRectangle)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(MeasureRectangle));
        measured.pointArray = new List<PointF> { new(10, 10), new(50, 40) };
        measured.startPoint = new PointF(10, 10);
        measured.MoveHandleTo(new Point(20, 15), 1);
        Assert.Equal(new PointF(20, 15), measured.startPoint);

        // A square of size 20 at (100, 100), widened by its bottom-right handle to 40.
        var square = new DrawSquareA(null!, 100, 100, 0, 0, new LabelStyleModel.DrawAnalysisModel { size = 20 });
        square.MoveHandleTo(new Point(130, 130), 5);
        Assert.Equal(new PointF(110, 110), square.GetPoints()[0]);
    }

    [Fact]
    public void AreaLockedStitchingEdgeDragKeepsTheArea()
    {
        // The top edge of a 100 x 100 box dragged 25 up makes it 125 high, so it narrows to 80.
        var stitch = new DrawStitchingRectangle(null!, new List<PointF> { new(0, 0), new(100, 100) }, null!);
        // lockType is static and shared, so its old value is saved here and put back in the
        // finally block.
        LockType saved = DrawStithchingBase.lockType;
        DrawStithchingBase.lockType = LockType.AREA;
        try
        {
            // The area stays 100 × 100 = 10000. With a height of 125, the width becomes 10000 /
            // 125 = 80, and it stays centred on x = 50, so it runs from 10 to 90.
            stitch.MoveHandleTo(new Point(50, -25), 2);
            Assert.Equal(new RectangleF(10, -25, 80, 125), stitch.Rectangle);
        }
        finally
        {
            DrawStithchingBase.lockType = saved;
        }
    }

    [Fact]
    public void AddDeleteAndDeleteAllAreUndone()
    {
        var list = new GraphicsList();
        var first = new DrawRectangle(null!, 0, 0, 10, 10);
        var second = new DrawEllipse(null!, 20, 20, 10, 10);
        list.Add(first);
        list.Add(second);
        // Add puts the newest object at index 0.
        Assert.Same(second, list[0]);

        var add = new CommandAdd(second);
        // Undoing the add takes out only second, and Redo puts it back with the same ID.
        add.Undo(list);
        Assert.Equal(1, list.Count);
        Assert.Same(first, list[0]);
        add.Redo(list);
        Assert.Equal(2, list.Count);
        Assert.Equal(second.ID, list[0].ID);

        list.UnselectAll();
        list[1].Selected = true;
        int deletedId = list[1].ID;
        // CommandDelete records the selected objects when it is built, and Redo removes them.
        var delete = new CommandDelete(list);
        delete.Redo(list);
        Assert.Equal(1, list.Count);
        Assert.DoesNotContain(Enumerable.Range(0, list.Count), i => list[i].ID == deletedId);
        delete.Undo(list);
        Assert.Equal(2, list.Count);
        Assert.Contains(Enumerable.Range(0, list.Count), i => list[i].ID == deletedId);

        var deleteAll = new CommandDeleteAll(list);
        deleteAll.Redo(list);
        Assert.Equal(0, list.Count);
        deleteAll.Undo(list);
        Assert.Equal(2, list.Count);

        // A move recorded through CommandChangeState goes back and forth.
        list.UnselectAll();
        list[0].Selected = true;
        // The command keeps the state from before the move; NewState stores the state after it,
        // which lets Undo and Redo switch between the two.
        var change = new CommandChangeState(list);
        list[0].Move(5, 7);
        RectangleF moved = list[0].Rectangle;
        change.NewState(list);
        change.Undo(list);
        Assert.Equal(moved.X - 5, list[0].Rectangle.X);
        change.Redo(list);
        Assert.Equal(moved, list[0].Rectangle);
    }

    [Fact]
    public void MulLineAPointsAreReadBackAsSaved()
    {
        var line = new DrawMulLineA(null!, new List<PointF> { new(1.5f, 2), new(10, 2) }, null!, null!);
        var info = new SerializationInfo(typeof(DrawMulLineA), new FormatterConverter());
        // The points go into the SerializationInfo under index 0, and the second object reads them
        // back from that index.
        line.SaveToStream(info, 0);
        var back = new DrawMulLineA(null!, new List<PointF>(), null!, null!);
        back.LoadFromStream(info, 0);
        Assert.Equal(line.pointArray, back.pointArray);
    }

    [Fact]
    public void SettingsModelIsSavedAndReadBack()
    {
        var model = new MeasureStyleModel
        {
            measureLine = new MeasureStyleModel.MeasureLine { font = "Arial", fontSize = 12, lineColor = Color.Red.ToArgb(), lineWidth = 3, followLine = true },
        };

        string xml = XmlSerializeHelper.XmlSerialize(model);
        var back = XmlSerializeHelper.DESerializer<MeasureStyleModel>(xml);

        Assert.Equal("Arial", back.measureLine.font);
        Assert.Equal(12, back.measureLine.fontSize);
        Assert.Equal(Color.Red.ToArgb(), back.measureLine.lineColor);
        Assert.Equal(3, back.measureLine.lineWidth);
        Assert.True(back.measureLine.followLine);
        // A section that is never set comes back as null.
        Assert.Null(back.measurePolygon);
    }

    [Fact]
    public void CopiedViewCircleKeepsItsDiameter()
    {
        // Dragging the right point of a circle at (50,50) to X=60 gives diameter 10.
        var circle = new PaintDotNet.Annotation.FieldView.ViewCircle(50, 50);
        // Handle 4 is dragged from the centre at x = 50 to x = 60. The test expects the clone to
        // keep a width of 10.
        circle.MoveHandleTo(new Point(60, 50), 4);
        Assert.Equal(10.0, circle.Clone().Width, 3);
    }
}
