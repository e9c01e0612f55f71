using System.Globalization;
using PaintDotNet;
using PaintDotNet.Resources;
using Xunit;

namespace Editor.Tests;

// What the program's start does before its first window (Windows Forms does not run here).
public class ProgramStartTests
{
    [Fact]
    public void StartMakesTheRunningInstanceAndTakesTheFilesToOpenFromTheCommandLine()
    {
        string nested = Path.Combine("pictures", "b.jpg");
        Program program = Program.Start(["/test", "-x", "a.png", " ", nested]);

        Assert.Same(program, Program.Instance);
        Assert.Equal(CultureInfo.CurrentUICulture, PdnResources.Culture);
        Assert.Equal(5, program.Args.Count);
        Assert.Equal([Path.GetFullPath("a.png"), Path.GetFullPath(nested)], program.GetFilesToOpen());
    }
}
