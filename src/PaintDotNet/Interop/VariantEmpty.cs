/*
 * Singleton marker for an empty variant value, displayed as "(empty)".
 */
namespace PaintDotNet.Interop;
internal sealed class VariantEmpty
{
    public static VariantEmpty Instance { get; } = new();

    private VariantEmpty()
    {
    }

    public override string ToString() => "(empty)";
}
