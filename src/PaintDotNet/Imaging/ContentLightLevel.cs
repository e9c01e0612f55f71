/*
 * An immutable value pairing two optional light-level figures in nits; either one can be null on
 * its own, and equality compares both.
 */
namespace PaintDotNet.Imaging
{
    internal readonly record struct ContentLightLevel
    {
        public ContentLightLevel(float? MaxContentLightLevelNits, float? MaxFrameAverageLightLevelNits)
        {
            this.MaxContentLightLevelNits = MaxContentLightLevelNits;
            this.MaxFrameAverageLightLevelNits = MaxFrameAverageLightLevelNits;
        }
        public float? MaxContentLightLevelNits { get; init; }
        public float? MaxFrameAverageLightLevelNits { get; init; }

        /// <summary>
        /// Outputs the values in the same order the constructor takes them, so positional
        /// deconstruction matches construction.
        /// </summary>
        public void Deconstruct(out float? MaxContentLightLevelNits, out float? MaxFrameAverageLightLevelNits)
        {
            MaxContentLightLevelNits = this.MaxContentLightLevelNits;
            MaxFrameAverageLightLevelNits = this.MaxFrameAverageLightLevelNits;
        }
    }
}
