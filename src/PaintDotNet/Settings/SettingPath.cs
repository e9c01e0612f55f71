using System;
using System.Collections.Generic;

namespace PaintDotNet.Settings
{
    /// <summary>
    /// Setting paths are names joined by '/', such as "Canvas/EnableDropShadow", and compare
    /// without regard to case (the stores they map to do not tell case apart).
    /// </summary>
    internal static class SettingPath
    {
        public const char Separator = '/';

        public const StringComparison PathEqualityComparison = StringComparison.OrdinalIgnoreCase;

        public static IEqualityComparer<string> PathEqualityComparer => StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// Throws ArgumentException for a null, empty or blank component, or one holding the
        /// separator.
        /// </summary>
        public static string CombinePathComponents(params string[] components)
        {
            ArgumentNullException.ThrowIfNull(components);

            foreach (string component in components)
            {
                if (string.IsNullOrWhiteSpace(component) || component.Contains(Separator))
                {
                    throw new ArgumentException($"'{component}' is not a valid setting path component", nameof(components));
                }
            }

            return string.Join(Separator, components);
        }

        public static string Combine(string parentPath, string name)
        {
            return string.IsNullOrEmpty(parentPath) ? CombinePathComponents(name) : parentPath + Separator + CombinePathComponents(name);
        }

        public static string[] GetPathComponents(string path)
        {
            ArgumentNullException.ThrowIfNull(path);
            return path.Split(Separator);
        }

        /// <summary>
        /// "Canvas/EnableDropShadow" gives "Canvas"; a path of one component gives the empty string.
        /// </summary>
        public static string GetParentPath(string path)
        {
            int index = path.LastIndexOf(Separator);
            return index < 0 ? string.Empty : path.Substring(0, index);
        }

        public static string GetName(string path)
        {
            int index = path.LastIndexOf(Separator);
            return index < 0 ? path : path.Substring(index + 1);
        }
    }
}
