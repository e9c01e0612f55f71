/*
 * Compile-time constants for the application's product identity, legal notices, build
 * configuration and version. Being literals, they can appear in attributes and other constant
 * expressions anywhere in the assembly.
 */
namespace PaintDotNet
{
    internal static class AppConstants
    {
        public const string Product = "Paint.NET";
        public const string Company = "lantaVan LLC";
        public const string Trademark = "Paint.NET is a registered trademark of lantaVan LLC";
        public const string Copyright = "Copyright © 2026 lantaVan LLC, Rick Elralia, and contributors. All Rights Reserved.";

        public const string Configuration = "Stable";

        /// <summary>
        /// The dotted four-part form must stay in step with the four integer fields below, which
        /// hold the same parts as numbers.
        /// </summary>
        public const string Version4String = "5.200.9810.35277";

        public const int Version4Major = 5;
        public const int Version4Minor = 200;
        public const int Version4Build = 9810;
        public const int Version4Revision = 35277;

        /// <summary>
        /// A compliant 'semantic version' for Paint.NET, as described by <see href="https://semver.org/"/>.
        /// </summary>
        public const string SemanticVersion = $"5.2.0";

        public const bool IsFinalBuild = true;

        public const bool IsPrereleaseBuild = false;
    }
}
