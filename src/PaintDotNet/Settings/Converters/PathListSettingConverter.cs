/*
 * Stores a list of paths as one semicolon-separated string, using StringListSettingConverter with
 * fixed split options.
 */
using System;

namespace PaintDotNet.Settings.Converters
{
    internal sealed class PathListSettingConverter
        : StringListSettingConverter
    {
        private PathListSettingConverter()
            : base(
                ';',
                StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        {
        }

        internal static readonly PathListSettingConverter Instance = new PathListSettingConverter();
    }
}
