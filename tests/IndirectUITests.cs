/*
 * Checks the default config UI built from a property collection. A 2-D vector property gets the
 * pan control and a 3-D one gets the roll-ball control. A managed colour property's default
 * control, looked up by its type alone, is the colour wheel.
 */
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using Xunit;

namespace Editor.Tests;

public class IndirectUITests
{
    [Fact]
    public void VectorAndColorPropertiesGetThePanRollBallAndColorWheelControls()
    {
        var offset = new DoubleVectorProperty("Offset", new Vector2Double(), new Vector2Double(-1, -1), new Vector2Double(1, 1));
        var roll = new DoubleVector3Property("Roll", new Vector3Double(), new Vector3Double(-180, -180, 0), new Vector3Double(180, 180, 90));
        ControlInfo configUI = ControlInfo.CreateDefaultConfigUI(new PropertyCollection(new Property[] { offset, roll }));

        // Controls are found by the names given to the properties' constructors.
        Assert.Equal(PropertyControlType.PanAndSlider, configUI.FindControlForPropertyName("Offset")!.ControlType.Value);
        Assert.Equal(PropertyControlType.RollBallAndSliders, configUI.FindControlForPropertyName("Roll")!.ControlType.Value);

        // A managed colour needs the imaging factory (Windows) to be made; its control is chosen by its type.
        Assert.Equal(PropertyControlType.ColorWheel, PropertyControlRegistry.GetDefaultControlType(typeof(ManagedColorProperty)));
    }
}
