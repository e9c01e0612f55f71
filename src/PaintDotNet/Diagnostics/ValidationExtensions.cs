namespace PaintDotNet.Diagnostics
{
    /// <summary>
    /// Extensions of <see cref="Validation"/>. The files that import it with <c>using static</c>
    /// call only <see cref="Validation"/>'s own checks so far.
    /// </summary>
    internal static class ValidationExtensions
    {
    }
}
