/*
 * Maps each wave pattern to flags naming the settings it uses. Linear, LongitudinalLinear and
 * Crossed take Angle and WaveLength, and only Crossed adds TwoAxisDisplacement. Every other
 * pattern takes Center instead, so no pattern reports both Angle and Center. Lobes appears only
 * for Angular and Spiral. WaveLength appears for every pattern except Angular. Damping appears for
 * every Center-based pattern except Angular.
 */
namespace PaintDotNet.Effects.Gpu
{
    internal static class PdnWavesPatternExtensions
    {
        /// <summary>
        /// An enum value with no arm, such as an arbitrary integer cast to PdnWavesPattern, reaches
        /// the discard case and throws InternalErrorException wrapping an invalid-enum-argument
        /// exception. Any new pattern therefore needs its own arm here.
        /// </summary>
        public static PdnWavesPatternCapabilities GetCapabilities(this PdnWavesPattern pattern) =>
            pattern switch
            {
                PdnWavesPattern.Linear              => PdnWavesPatternCapabilities.Angle |
                                                       PdnWavesPatternCapabilities.WaveLength,
                PdnWavesPattern.LongitudinalLinear  => PdnWavesPatternCapabilities.Angle |
                                                       PdnWavesPatternCapabilities.WaveLength,
                PdnWavesPattern.Crossed             => PdnWavesPatternCapabilities.Angle |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.TwoAxisDisplacement,
                PdnWavesPattern.Radial              => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Damping,
                PdnWavesPattern.Tangential          => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Damping,
                PdnWavesPattern.SquareRings         => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Damping,
                PdnWavesPattern.DiamondRings        => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Damping,
                PdnWavesPattern.Angular             => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.Lobes,
                PdnWavesPattern.Spiral              => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Lobes |
                                                       PdnWavesPatternCapabilities.Damping,
                PdnWavesPattern.FromEdges           => PdnWavesPatternCapabilities.Center |
                                                       PdnWavesPatternCapabilities.WaveLength |
                                                       PdnWavesPatternCapabilities.Damping,
                _ => throw new InternalErrorException(ExceptionUtil.InvalidEnumArgumentException(pattern, nameof(pattern)))
            };
    }
}
