/*
 * Three-argument HLSL intrinsics numbered 0 to 4: clamp, lerp, smoothstep, mad and faceforward.
 */
namespace PaintDotNet.Direct2D1.Effects
{
    public enum HlslTernaryFunction
    {
        Clamp = 0,
        Lerp = 1,
        SmoothStep = 2,
        Mad = 3,
        FaceForward = 4
    }
}
