using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace PaintDotNet.Resources;

/// <summary>
/// The front door of the program's resources. Strings come through the loader chain that
/// <see cref="PdnStringLoader"/> assembles (the .resources files in the application folder, then
/// the string table embedded in the program); streams and images come from the resources embedded
/// in the program. What a missing string gives is chosen by <see cref="KeyNotFoundResult"/>.
/// </summary>
internal static class PdnResources
{
    private const string stringsBaseName = "Strings";
    private const string stringsResourceName = "Strings.resources";

    private static readonly Assembly resourcesAssembly = typeof(PdnResources).Assembly;
    private static readonly System.Threading.Lock sync = new();
    private static StringLoader? stringLoader;
    private static CultureInfo culture = CultureInfo.CurrentUICulture;

    public static CultureInfo Culture
    {
        get => culture;
        set => culture = value ?? CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Images have no theme variants in this build, so every image is looked up by its plain name.
    /// </summary>
    public static string ThemeResourceSuffix => string.Empty;

    private static StringLoader GetStringLoader()
    {
        using (sync.EnterScope())
        {
            return stringLoader ??= new PdnStringLoader(stringsBaseName, PdnInfo.ApplicationDir, resourcesAssembly, stringsResourceName);
        }
    }

    public static string? GetString(string name, KeyNotFoundResult keyNotFoundResult = KeyNotFoundResult.ReturnNull)
    {
        string? value = GetStringLoader().GetString(name, culture);

        if (value is not null)
        {
            return value;
        }

        return keyNotFoundResult switch
        {
            KeyNotFoundResult.ReturnNull => null,
            KeyNotFoundResult.ThrowException => throw new KeyNotFoundException(name),
            KeyNotFoundResult.ReturnEmpty => string.Empty,
            KeyNotFoundResult.ReturnStringName => name,
            _ => throw new ArgumentOutOfRangeException(nameof(keyNotFoundResult))
        };
    }

    /// <summary>
    /// Returns null when the program embeds no resource of that name.
    /// </summary>
    public static Stream? GetResourceStream(string name)
    {
        return resourcesAssembly.GetManifestResourceStream(name);
    }

    /// <summary>
    /// Art that the program does not embed is a blank (transparent) placeholder.
    /// </summary>
    public static Image GetImage(string name)
    {
        using Stream? stream = GetResourceStream(name);
        return stream is not null ? Image.FromStream(stream) : new Bitmap(16, 16);
    }

    /// <summary>
    /// Releases the string loader when the program runs inside another process (the thumbnail
    /// provider); the next lookup builds it again.
    /// </summary>
    public static void UninitializeForDllHost()
    {
        using (sync.EnterScope())
        {
            DisposableUtil.Free(ref stringLoader);
        }
    }
}
