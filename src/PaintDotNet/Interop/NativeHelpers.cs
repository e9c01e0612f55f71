namespace PaintDotNet.Interop;

/// <summary>
/// Helpers that the callable wrappers import with <c>using static</c> for their native calls.
/// </summary>
internal static partial class NativeHelpers
{
}
