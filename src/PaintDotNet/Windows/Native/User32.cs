namespace PaintDotNet.Windows.Native;

/// <summary>
/// The user32 imports of this namespace, which the imaging factory names in a <c>using static</c>;
/// it calls none of them, so none is declared here yet.
/// </summary>
internal static partial class User32
{
}
