/*
 * Checks string lookup through a PdnStringLoader over a .resources file written at test time, and
 * how PdnResources answers a missing string or stream. The KeyNotFoundResult argument decides that
 * answer.
 */
using System.Globalization;
using System.Resources;
using PaintDotNet.Resources;
using Xunit;

namespace Editor.Tests;

public class ResourcesTests
{
    [Fact]
    public void StringLookupThroughTheLoaderChain()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // Disposing the writer at the end of this block writes the file before the loader opens
        // it.
        using (var writer = new ResourceWriter(Path.Combine(dir, "Strings.resources")))
        {
            writer.AddResource("Form.CloseButton.Text", "Close");
        }

        using var loader = new PdnStringLoader("Strings", dir, typeof(PdnResources).Assembly, "Strings.resources");
        Assert.Equal("Close", loader.GetString("Form.CloseButton.Text", CultureInfo.InvariantCulture));
        // The loader gives null for a missing key.
        Assert.Null(loader.GetString("Absent.Key", CultureInfo.InvariantCulture));
    }

    [Fact]
    public void AbsentKeyGivesWhatKeyNotFoundResultSays()
    {
        // With no KeyNotFoundResult given, a missing key yields null.
        Assert.Null(PdnResources.GetString("Absent.Key"));
        Assert.Equal("Absent.Key", PdnResources.GetString("Absent.Key", KeyNotFoundResult.ReturnStringName));
        Assert.Equal(string.Empty, PdnResources.GetString("Absent.Key", KeyNotFoundResult.ReturnEmpty));
        Assert.Throws<KeyNotFoundException>(() => PdnResources.GetString("Absent.Key", KeyNotFoundResult.ThrowException));
    }

    [Fact]
    public void PlaceholderCursorsAreEmbedded()
    {
        using Stream? stream = PdnResources.GetResourceStream("Cursors.AnnotationLine.cur");
        Assert.NotNull(stream);
        // A missing resource stream yields null rather than an exception.
        Assert.Null(PdnResources.GetResourceStream("Cursors.Absent.cur"));
    }
}
