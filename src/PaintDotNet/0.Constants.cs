/*
 * Compile-time product identity, legal text and version constants for use across the assembly.
 */
namespace PaintDotNet;

internal static class AppConstants
{
    public const string Product = "Paint.NET";
    public const string Company = "lantaVan LLC";
    public const string Trademark = "Paint.NET is a registered trademark of lantaVan LLC";
    public const string Copyright = "Copyright © 2026 lantaVan LLC, Jordan Sample, and contributors. All Rights Reserved.";

    public const string Configuration = "Stable";
    /// <summary>
    /// The four-part string must stay in step with the four integers below: 5, 201, 9838 and 33063
    /// joined by dots give this value.
    /// </summary>
    public const string Version4String = "5.201.9838.33063";
    public const int Version4Major = 5;
    public const int Version4Minor = 201;
    public const int Version4Build = 9838;
    public const int Version4Revision = 33063;

    /// <summary>
    /// The three-part form is set separately; nothing here derives it from the four-part version.
    /// </summary>
    public const string SemanticVersion = "5.2.1";
    public const bool IsFinalBuild = true;
    public const bool IsPrereleaseBuild = false;
}
