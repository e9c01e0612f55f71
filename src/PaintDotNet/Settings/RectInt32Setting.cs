/*
 * A rectangle setting, parsed and formatted by ParsableValueSettingConverter, that accepts a value
 * only when it overlaps its ValidBounds.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class RectInt32Setting
        : Setting<RectInt32>
    {
        private readonly RectInt32 validBounds;

        public RectInt32 ValidBounds => validBounds;

        public RectInt32Setting(string path, SettingScope scope, RectInt32 defaultValue, RectInt32 validBounds)
            : base(path, scope, defaultValue, ParsableValueSettingConverter<RectInt32>.Instance)
        {
            this.validBounds = validBounds;
        }

        protected override Setting OnClone()
        {
            return new RectInt32Setting(Path, Scope, DefaultValue, ValidBounds);
        }

        protected override bool OnValidateValueT(RectInt32 potentialValue)
        {
            // Partial overlap is enough: with bounds at 0,0 sized 100×100, a rectangle at (90,90)
            // sized 50×50 passes, while one wholly at (200,200) fails.
            return potentialValue.IntersectsWith(this.validBounds);
        }
    }
}
