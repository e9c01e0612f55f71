/*
 * Exposes two white-level constants: scene-referred SDR white at 80 and HDR reference white at
 * 203.
 */
namespace PaintDotNet.Direct2D1;

public static class DynamicRange
{
    private const float sceneReferredSdrWhiteLevelNits = 80.0f;

    public const float SceneReferredSdrWhiteLevel = sceneReferredSdrWhiteLevelNits;
    public const float HdrReferenceWhiteLevel = 203.0f;
}
