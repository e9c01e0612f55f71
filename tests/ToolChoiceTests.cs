using PaintDotNet.Tools;
using PaintDotNet.Tools.Pencil;
using Xunit;

namespace Editor.Tests;

public class ToolChoiceTests
{
    [Fact]
    public void HotKeyChoosesItsToolAndAnActiveToolThatSkipsItselfGivesWayInTurn()
    {
        Assert.Equal(typeof(PencilTool), ToolInfos.GetToolTypeForHotKey('p', null));
        Assert.Null(ToolInfos.GetToolTypeForHotKey('q', typeof(PencilTool)));

        // The pencil is the only tool on 'p' and skips itself, so the turn comes back to it.
        Assert.Equal(typeof(PencilTool), ToolInfos.GetToolTypeForHotKey('p', typeof(PencilTool)));
    }
}
