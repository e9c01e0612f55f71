/*
 * A setting for a single integer point, parsed and formatted by the generic
 * ParsableValueSettingConverter, that carries a rectangle of valid bounds alongside its default.
 */
using PaintDotNet.Rendering;
using PaintDotNet.Settings.Converters;

namespace PaintDotNet.Settings
{
    internal sealed class Point2Int32Setting
        : Setting<Point2Int32>
    {
        private readonly RectInt32 validBounds;

        public RectInt32 ValidBounds => validBounds;

        public Point2Int32Setting(string path, SettingScope scope, Point2Int32 defaultValue, RectInt32 validBounds)
            : base(path, scope, defaultValue, ParsableValueSettingConverter<Point2Int32>.Instance)
        {
            this.validBounds = validBounds;
        }

        protected override Setting OnClone()
        {
            // Clones keep the same ValidBounds as this instance.
            return new Point2Int32Setting(Path, Scope, DefaultValue, ValidBounds);
        }
    }
}
