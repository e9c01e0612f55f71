using PaintDotNet.Imaging;
using PaintDotNet.Shell;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace PaintDotNet.AppModel;

/// <summary>
/// The user's palettes: the program's default palette, and the palette files in the user's
/// palettes folder (Documents\&lt;product&gt;\Palettes), one text file each ("&lt;name&gt;.txt"), one
/// colour a line as eight hex digits AARRGGBB; a ';' starts a comment. The current palette is the
/// file named <see cref="CurrentPaletteName"/>, and the default palette while it does not exist.
/// </summary>
internal sealed class PalettesService
{
    public const string CurrentPaletteName = "Current";
    public const string PaletteFileExtension = ".txt";

    private static readonly Lazy<PalettesService> instance = new(() => new PalettesService(GetUserPalettesDirectory()));

    public static PalettesService Instance => instance.Value;

    public PalettesService(string palettesDirectory)
    {
        ArgumentNullException.ThrowIfNull(palettesDirectory);
        this.PalettesDirectory = palettesDirectory;
        this.DefaultPalette = CreateDefaultPalette();
    }

    public string PalettesDirectory { get; }

    public IReadOnlyList<ColorBgra32> DefaultPalette { get; }

    private static string GetUserPalettesDirectory()
    {
        string documents = ShellUtil.GetVirtualPath(VirtualFolderName.UserDocuments, false);
        return Path.Combine(documents, AppConstants.Product, "Palettes");
    }

    /// <summary>
    /// Six greys from black to white, then twelve hues 30 degrees apart, each at full colour, pale
    /// (half saturation), darker (three quarters value) and dark (half value).
    /// </summary>
    private static ColorBgra32[] CreateDefaultPalette()
    {
        List<ColorBgra32> colors = [];

        for (int i = 0; i <= 5; ++i)
        {
            byte grey = (byte)(i * 51);
            colors.Add(ColorBgra32.FromBgra(grey, grey, grey, 255));
        }

        (double Saturation, double Value)[] shades = [(1.0, 1.0), (0.5, 1.0), (1.0, 0.75), (1.0, 0.5)];

        foreach ((double saturation, double value) in shades)
        {
            for (int hue = 0; hue < 360; hue += 30)
            {
                colors.Add(FromHsv(hue, saturation, value));
            }
        }

        return colors.ToArray();
    }

    private static ColorBgra32 FromHsv(double hue, double saturation, double value)
    {
        double chroma = value * saturation;
        double h = hue / 60.0;
        double x = chroma * (1 - Math.Abs((h % 2) - 1));
        (double r, double g, double b) = (int)h switch
        {
            0 => (chroma, x, 0.0),
            1 => (x, chroma, 0.0),
            2 => (0.0, chroma, x),
            3 => (0.0, x, chroma),
            4 => (x, 0.0, chroma),
            _ => (chroma, 0.0, x)
        };
        double m = value - chroma;
        return ColorBgra32.FromBgra(ToByte(b + m), ToByte(g + m), ToByte(r + m), 255);
    }

    private static byte ToByte(double value) => (byte)Math.Round(value * 255.0);

    /// <summary>
    /// The current palette, read anew from its file each call; the default palette while there is
    /// no such file.
    /// </summary>
    public IReadOnlyList<ColorBgra32> GetCurrentPalette()
    {
        string path = GetPalettePath(CurrentPaletteName);
        return File.Exists(path) ? LoadPalette(CurrentPaletteName) : this.DefaultPalette;
    }

    public string GetPalettePath(string name)
    {
        return Path.Combine(this.PalettesDirectory, name + PaletteFileExtension);
    }

    /// <summary>
    /// Reads the named palette; a line that is not a colour throws FormatException.
    /// </summary>
    public IReadOnlyList<ColorBgra32> LoadPalette(string name)
    {
        string path = GetPalettePath(name);
        List<ColorBgra32> colors = [];
        int lineNumber = 0;

        foreach (string line in File.ReadLines(path))
        {
            ++lineNumber;
            int commentIndex = line.IndexOf(';');
            string text = (commentIndex >= 0 ? line.Substring(0, commentIndex) : line).Trim();

            if (text.Length == 0)
            {
                continue;
            }

            if (text.Length != 8 || !uint.TryParse(text, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint bgra))
            {
                throw new FormatException($"{path}({lineNumber}): '{text}' is not a colour (AARRGGBB)");
            }

            colors.Add(ColorBgra32.FromUInt32(bgra));
        }

        return colors.AsReadOnly();
    }
}
