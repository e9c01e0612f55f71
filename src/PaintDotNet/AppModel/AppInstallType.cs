namespace PaintDotNet.AppModel;

/// <summary>
/// How the program was installed, where that is known.
/// </summary>
public enum AppInstallType
{
    Unknown,

    /// <summary>
    /// From an MSIX package (the program runs with a package identity).
    /// </summary>
    MSIXPackage
}
