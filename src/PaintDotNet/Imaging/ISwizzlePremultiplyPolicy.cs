/*
 * Static abstract flags let a type argument choose swizzling and premultiply behavior at compile
 * time.
 */
namespace PaintDotNet.Imaging;

internal interface ISwizzlePremultiplyPolicy<TSelf>
    where TSelf : ISwizzlePremultiplyPolicy<TSelf>
{
    static abstract bool SwizzleXyzwToZyxw { get; }
    static abstract bool PremultiplyOutput { get; }
    static abstract bool UnPremultiplyOutput { get; }
}
