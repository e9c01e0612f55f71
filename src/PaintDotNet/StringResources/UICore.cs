namespace PaintDotNet.StringResources;

/// <summary>
/// The UI core's string table. Its strings are looked up through <see cref="Resources.PdnResources"/>.
/// </summary>
internal static class UICore
{
}
