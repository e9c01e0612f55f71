/*
 * Sealed end of the DxgiFactory7 chain; its private constructor blocks construction from outside
 * the class.
 */
namespace PaintDotNet.Dxgi;

internal sealed class DxgiFactory
    : DxgiFactory7
{
    private DxgiFactory()
    {
    }
}
