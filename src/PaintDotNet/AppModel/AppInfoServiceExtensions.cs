/*
 * Adds IsStableVersion to IAppInfoService: true when the semantic version string has no hyphen, so
 * no prerelease tag.
 */
using System;

namespace PaintDotNet.AppModel
{
    public static class AppInfoServiceExtensions
    {
        extension(IAppInfoService self)
        {
            public bool IsStableVersion
            {
                get => !self.AppVersionSemantic.Contains('-', StringComparison.Ordinal);
            }
        }
    }
}
