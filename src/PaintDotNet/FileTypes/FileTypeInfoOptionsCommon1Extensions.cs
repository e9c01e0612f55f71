/*
 * Derives load and save capabilities from a file type's extension lists: whether it supports
 * loading or saving at all, its default save extension, and case-insensitive extension checks.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.FileTypes;

internal static partial class FileTypeInfoOptionsCommon1Extensions
{
    extension(IFileTypeInfoOptionsCommon1 self)
    {
        // True as soon as there is at least one load extension.
        public bool SupportsLoading => self.LoadExtensions.Count > 0;
    }

    public static bool CanLoadExtension(this IFileTypeInfoOptionsCommon1 self, string loadExt)
    {
        return IsExtensionSupported(loadExt, self.LoadExtensions);
    }

    extension(IFileTypeInfoOptionsCommon1 self)
    {
        public bool SupportsSaving => self.SaveExtensions.Count > 0;

        public string? DefaultSaveExtension
        {
            get
            {
                // The first save extension is the default, and there is none when the list is
                // empty.
                if (self.SaveExtensions.Count > 0)
                {
                    return self.SaveExtensions[0];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public static bool CanSaveExtension(this IFileTypeInfoOptionsCommon1 self, string saveExt)
    {
        return IsExtensionSupported(saveExt, self.SaveExtensions);
    }

    private static bool IsExtensionSupported(string? ext, IReadOnlyList<string> extensions)
    {
        // A null or empty extension is never supported, even when the list is not empty.
        if (string.IsNullOrEmpty(ext))
        {
            return false;
        }

        foreach (string supportedExt in extensions)
        {
            // Ordinal and case-insensitive, so ".PNG" matches ".png". The scan stops at the first
            // match.
            if (string.Equals(supportedExt, ext, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }
}
