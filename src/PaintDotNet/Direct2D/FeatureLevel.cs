/*
 * Default is zero; the two DirectX levels carry fixed numeric codes.
 */
namespace PaintDotNet.Direct2D
{
    public enum FeatureLevel
        : int
    {
        Default = 0,
        DirectX9 = 0x9100,
        DirectX10 = 0xa000,
    }
}
