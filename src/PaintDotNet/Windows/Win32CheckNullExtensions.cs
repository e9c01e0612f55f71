namespace PaintDotNet.Windows;

/// <summary>
/// Null checks for the results of Win32 calls. The files that import it with <c>using static</c>
/// call none of its members yet.
/// </summary>
internal static class Win32CheckNullExtensions
{
}
