/*
 * Checks that the palette service returns its default palette until a Current.txt file exists in
 * its directory, and then reads that file's hex colours, skipping lines that start with a
 * semicolon. Also checks that a palette file with a line that is not a colour makes LoadPalette
 * throw FormatException.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Imaging;
using Xunit;

namespace Editor.Tests;

public class PalettesTests
{
    [Fact]
    public void CurrentPaletteFileReplacesTheDefault()
    {
        string dir = Path.Combine(Path.GetTempPath(), "PalettesTests-" + Guid.NewGuid().ToString("N"));

        try
        {
            PalettesService palettes = new(dir);
            Assert.Same(palettes.DefaultPalette, palettes.GetCurrentPalette());

            Directory.CreateDirectory(dir);
            // Each line is AARRGGBB hex, so 40302010 gives alpha 0x40, red 0x30, green 0x20 and
            // blue 0x10, and FFFF0000 is opaque red.
            File.WriteAllText(Path.Combine(dir, "Current.txt"), "; palette\n40302010\nFFFF0000\n");

            Assert.Equal(new[] { ColorBgra32.FromBgra(0x10, 0x20, 0x30, 0x40), ColorBgra32.FromBgra(0, 0, 255, 255) }, palettes.GetCurrentPalette());
        }
        finally
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, recursive: true);
            }
        }
    }

    [Fact]
    public void LineThatIsNotAColourIsAFormatError()
    {
        string dir = Path.Combine(Path.GetTempPath(), "PalettesTests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);

        try
        {
            File.WriteAllText(Path.Combine(dir, "Mine.txt"), "; comment\nFF0000FF ; blue\n\nFF00\n");
            Assert.Throws<FormatException>(() => new PalettesService(dir).LoadPalette("Mine"));
        }
        finally
        {
            Directory.Delete(dir, recursive: true);
        }
    }
}
