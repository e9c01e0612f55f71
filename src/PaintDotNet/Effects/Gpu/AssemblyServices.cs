using System.CodeDom.Compiler;

namespace PaintDotNet.Effects.Gpu;

internal static class AssemblyServices
{
    [GeneratedCode("GetEffectTypesGenerator", "1.0.0.0")]
    internal static Type[] GetEffectTypes()
    {
        return
        [
            typeof(AddNoiseGpuEffect),
            typeof(AutoLevelGpuEffect),
            typeof(BokehBlurGpuEffect),
            typeof(BrightnessContrastGpuEffect),
            typeof(BulgeGpuEffect),
            typeof(CloudsGpuEffect),
            typeof(CrystalizeGpuEffect),
            typeof(CurvesGpuEffect),
            typeof(DentsGpuEffect),
            typeof(DesaturateGpuEffect),
            typeof(DropShadowGpuEffect),
            typeof(EdgeDetectGpuEffect),
            typeof(EmbossGpuEffect),
            typeof(ExposureGpuEffect),
            typeof(FragmentBlurGpuEffect),
            typeof(FrostedGlassGpuEffect),
            typeof(GaussianBlurGpuEffect),
            typeof(GlowGpuEffect),
            typeof(HalftoneGpuEffect),
            typeof(HighlightsAndShadowsGpuEffect),
            typeof(HueSaturationGpuEffect),
            typeof(InkSketchGpuEffect),
            typeof(InvertAlphaGpuEffect),
            typeof(InvertColorsGpuEffect),
            typeof(JuliaFractalGpuEffect),
            typeof(LevelsGpuEffect),
            typeof(LinocutGpuEffect),
            typeof(MandelbrotFractalGpuEffect),
            typeof(MedianBlurGpuEffect),
            typeof(MorphologyGpuEffect),
            typeof(MosaicGpuEffect),
            typeof(MotionBlurGpuEffect),
            typeof(OilPaintingGpuEffect),
            typeof(OrderedDitherGpuEffect),
            typeof(OutlineGpuEffect),
            typeof(PencilSketchGpuEffect),
            typeof(PixelateGpuEffect),
            typeof(PointillismGpuEffect),
            typeof(PolarInversionGpuEffect),
            typeof(PosterizeGpuEffect),
            typeof(RadialBlurGpuEffect),
            typeof(ReduceNoiseGpuEffect),
            typeof(ReliefGpuEffect),
            typeof(RotateZoomGpuEffect),
            typeof(SepiaGpuEffect),
            typeof(SharpenGpuEffect),
            typeof(SketchBlurGpuEffect),
            typeof(SoftenPortraitGpuEffect),
            typeof(SpherizeGpuEffect),
            typeof(SquareBlurGpuEffect),
            typeof(StainedGlassGpuEffect),
            typeof(StraightenGpuEffect),
            typeof(SurfaceBlurGpuEffect),
            typeof(TemperatureAndTintGpuEffect),
            typeof(TileReflectionGpuEffect),
            typeof(TurbulenceGpuEffect),
            typeof(TwistGpuEffect),
            typeof(VignetteGpuEffect),
            typeof(WavesGpuEffect),
            typeof(ZoomBlurGpuEffect),
        ];
    }
}
