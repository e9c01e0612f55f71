namespace PaintDotNet;

/// <summary>
/// The program's name, version and folder, from <see cref="AppConstants"/> and the running program.
/// </summary>
internal static class PdnInfo
{
    public static string BareProductName => AppConstants.Product;

    public static string CopyrightString => AppConstants.Copyright;

    public static string FullAppName => $"{AppConstants.Product} {AppConstants.SemanticVersion}";

    public static string ApplicationDir => AppContext.BaseDirectory;
}
