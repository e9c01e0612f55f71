/*
 * Decides, from an assembly's metadata, whether a plugin is one of a fixed set of known builds,
 * and if so loads a rewritten copy of it in place of the file. OnCheckIfNeedsShimming is one
 * if/else-if chain. Each branch tests the file name, an inclusive upper version bound, and the
 * description, product and company attributes, and the chain returns true on the first full match
 * or false if none match. OnLoad wraps the plugin path in an ILTransformedRawAssembly with a
 * single transform that redirects Stream.Read to StreamExtensions.ProperRead, then hands that to
 * the supplied load context. The two methods share no fields: the check reads only the
 * AssemblyMetadata it is given, and the load works from the path.
 */
using Mono.Cecil;
using PaintDotNet.IO;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility;

/// <summary>
/// Shim for a fixed list of older effect plugins. A plugin qualifies only if its file name, version
/// ceiling, description, product and company all match one entry. A qualifying plugin is loaded
/// from an IL-patched copy in which its Stream.Read calls go to StreamExtensions.ProperRead, a
/// helper that keeps reading until the buffer is full.
/// </summary>
internal sealed class CodeLabPluginRtfProperReadShim
    : EffectPluginCompatibilityShim
{
    /// <summary>
    /// No per-instance state. All matching data lives in OnCheckIfNeedsShimming and the patch is
    /// built fresh on each OnLoad.
    /// </summary>
    public CodeLabPluginRtfProperReadShim()
    {
    }

    // please ensure this list is sorted alphabetically
    protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
    {
        if (metadata.AssemblyFileName.Equals("Alpha2Gray.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 5, 6832, 21862)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Convert alpha channel to shades of gray", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Alpha2Gray", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Any single match is enough. Every matching branch returns true, so the order of
            // entries never changes the result, only how early a match is found.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("BandWPlus.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 3, 7359, 317)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Convert image to Black and White", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "BandWPlus", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Same five-field rule as above. Keep the version ceiling exact, because raising it
            // would also patch later builds of the plugin.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("BlackAndWhite+.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 1, 6234, 38378)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Convert color to black and white, with adjustable weights.", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "BlackAndWhite+", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorB", StringComparison.OrdinalIgnoreCase))
        {
            // This return is reached only with the plus sign intact in the file name. Because the
            // comparison is ordinal, a copy renamed to BlackAndWhitePlus.dll matches no entry and
            // the method returns false for it.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Burninate.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 31797)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Turns a black and white gradient into flames", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "BurninatePlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The product literal is BurninatePlugin rather than the file stem, so the file name
            // and the product must each be checked against their own literal. Deriving one from
            // the other would make this entry fail.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Clock.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 1, 6245, 30896)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Render clock", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Clock", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorC", StringComparison.OrdinalIgnoreCase))
        {
            // A build 1.1.6245.30897 fails the version clause. No other entry names Clock.dll, so
            // the method returns false for that build.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("ColorBalance.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 7, 7401, 17173)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Shift the overall color balance of your image", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "ColorBalancePlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("ColorRange.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 1, 0, 0)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Color Range", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorD", StringComparison.OrdinalIgnoreCase))
        {
            // Matches with four fields instead of five, see the note on the condition above.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("CombinedAdjustments.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 1, 7358, 40688)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "All adjustments on one screen", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "CombinedAdjustments", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The description and the product differ in wording and spacing. Each literal is
            // compared only with its own attribute, so swapping them would stop this entry from
            // matching.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("complement.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(0, 1, 7021, 39134)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Fill with Complementary Colors", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "complement", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The lowercase literal still matches Complement.dll or COMPLEMENT.DLL, because case
            // is ignored. The ceiling's major part is 0, so only 0.x builds up to 0.1.7021.39134
            // qualify and any 1.0 build fails.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Copy Selection Bounding Box.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 0, 7837, 1417)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Copy the selection bounding box to the clipboard as a selection", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Copy Selection Bounding Box", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorB", StringComparison.OrdinalIgnoreCase))
        {
            // This file name contains spaces. Under ordinal comparison a name with underscores or
            // doubled spaces in their place will not match.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Dream.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 35004)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Make your photo look like a dream", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Dream", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("DynamicContrast.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 1, 0, 0)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "DynamicContrast", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorD", StringComparison.OrdinalIgnoreCase))
        {
            // Matches with four fields instead of five.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("FillFromClipboard.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 7, 7358, 36519)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Paste the clipboard into your selection", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "FillFromClipboardPlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA & PluginAuthorE", StringComparison.OrdinalIgnoreCase))
        {
            // The company string must match as a whole, including the " & " joiner. Listing only
            // one of the names would not match.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("FillFromFile.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 7, 7358, 36581)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Paste into your selection from a file", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "FillFromFilePlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // FillFromFile and FillFromClipboard are separate branches with ceilings
            // 4.7.7358.36581 and 4.7.7358.36519. A Clipboard build at 4.7.7358.36550 fails even
            // though it is below the FillFromFile ceiling, because each bound applies only inside
            // its own branch.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("FloydSteinbergDithering.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 37110)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Dither selected pixels", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "FloydSteinbergDithering", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The description matches in any letter case, but a trailing period or space in the
            // attribute would make the ordinal comparison fail.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Gray2Alpha.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 5, 6826, 36897)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Isolate line art", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Gray2Alpha", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Gray2Alpha and Alpha2Gray are separate entries. The file-name test is whole-string
            // equality, not a prefix or contains check, so neither name can satisfy the other's
            // branch.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("HSVGradients.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 5, 6832, 41864)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Render various shapes of colorful gradients", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "HSVGradientsEffect", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The product literal HSVGradientsEffect differs from the file stem. A build whose
            // product attribute is just HSVGradients misses this entry and ends with false.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("HueSatPlus.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7359, 209)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Conditional Hue/Saturation Adjustment", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "HueSatPlusPlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The description contains a slash. Ordinal comparison treats it as an ordinary
            // character, with no path or escape handling.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("IsometricTiled.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 0, 6827, 41632)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Turns orthogonal images into an array of isometric tiles", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "IsometricTiled", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorF", StringComparison.OrdinalIgnoreCase))
        {
            // With a ceiling of 1.0.6827.41632, a 1.0 build passes if its build number is below
            // 6827, or equal with a revision up to 41632. Any 1.1 build fails whatever its other
            // parts are.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Landscape.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 37463)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Combined adjustments for landscape photos", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "LandscapePlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Landscape and PhotoAdjustments have similar descriptions. The description check is
            // full-string equality, so the text "Combined adjustments for photos" cannot satisfy
            // this branch.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("LevelHorizon.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 37589)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Rotate a photo by drawing a horizon line", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "LevelHorizon", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Whatever TryGetAssemblyDescription yields is compared as it is. Only a
            // case-insensitive exact match with the literal reaches this return.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("MandalaCreator.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 2, 6946, 21792)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Symmetric Mandala Creator", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "MandalaCreator", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorG", StringComparison.OrdinalIgnoreCase))
        {
            // Under a ceiling of 1.2.6946.21792, the build 1.2.6946.21791 passes. The build
            // 1.2.6947.0 fails because the build part is compared before the revision.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("NormalMapPlus.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 4, 6422, 43071)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "CodeLab port of NormalMapPlus", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "NormalMapPlus", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorH, PluginAuthorI, PluginAuthorB", StringComparison.OrdinalIgnoreCase))
        {
            // The company is compared as one literal, so the order of the comma-separated names
            // and the spacing after each comma must match exactly.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("ObjectTools.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(5, 0, 7502, 21624)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Modify pixels along the edges of objects", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "ObjectTools", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Only this entry and SelectionTools have a major version of 5 in their ceilings. Any
            // 5.0 build up to the listed build and revision passes, and any 5.1 build fails.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("PasteAlpha.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 38804)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Paste an alpha mask from the clipboard", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "PasteAlpha", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // All four string fields ignore case, so, for example, a company attribute written in
            // capitals still reaches this return.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Pastel.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 38877)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Make your photo drawn with pastels or water colors", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Pastel", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // Pastel.dll and PasteAlpha.dll share a prefix, but the file-name test needs the whole
            // name, so neither file can reach the other's return.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("PhotoAdjustments.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 38979)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Combined adjustments for photos", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "PhotoAdj", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The product literal PhotoAdj is shorter than the file stem. An assembly whose
            // product attribute reads PhotoAdjustments fails this entry.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Polygon.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 5, 6828, 38648)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Create triangles, squares, pentagons, hexagons, and stars", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Polygon", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The commas in the description are part of the literal. The comparison is a single
            // string equality, not a list split.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("PremultiplyAlpha.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 0, 6868, 37601)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "(Un)PreMultiply the RGB channels with the alpha channel", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "PremultiplyAlpha", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorJ", StringComparison.OrdinalIgnoreCase))
        {
            // The parentheses at the start of the description are compared as ordinary characters.
            // With a ceiling of 1.0.6868.37601, the build 1.0.6868.37602 is rejected.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("RemoveDust.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 5, 6826, 37862)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Remove dust from scanned photographs", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "RemoveDust", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The version bound is inclusive: a build of exactly 4.5.6826.37862 passes because the
            // test is <= rather than <.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("SeamCarving.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 39596)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Content aware resize", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Seam Carving", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The product Seam Carving contains a space while the file name does not. Each string
            // is matched only against its own literal.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("SelectionTools.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(5, 0, 7502, 22140)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Modify pixels along the selection edge", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "SelectionTools", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // This ceiling, 5.0.7502.22140, is higher than the ObjectTools ceiling. Bounds are per
            // entry, so an ObjectTools build at 5.0.7502.22000 still fails its own check.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Sierpinski.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(2, 2, 5, 30414)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Sierpinski triangle remastered based on http://cg-tutorials.example/cgtutor/sierpinski.html", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Sierpinski", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorK", StringComparison.OrdinalIgnoreCase))
        {
            // The description is compared verbatim, including the embedded address text. Any
            // change to that text in a build makes this entry fail.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("SplitColorAndBrightness.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 0, 7845, 681)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Split the color and brightness.", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "SplitColorAndBrightness", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorB", StringComparison.OrdinalIgnoreCase))
        {
            // The period at the end of the description is part of the literal. An attribute
            // without it does not match, and the method moves on to later entries.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Temperature.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 39746)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Adjust the Temperature or Tint of a photograph", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "Temperature", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The capitals in the description literal do not matter, since case is ignored. A
            // lowercase attribute with the same words still reaches this return.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("TileCount.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(1, 0, 7676, 6172)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Draws a counter on sprites of a tilesheet-like image.", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "TileCount", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorL", StringComparison.OrdinalIgnoreCase))
        {
            // With a ceiling of 1.0.7676.6172, that exact build passes by equality. The build
            // 1.0.7676.6173 fails on the revision, and 1.0.7677.0 fails on the build part.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("Transparency.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 39871)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Adjust the transparency of a selection", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "TransparencyPlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // The product TransparencyPlugin differs from the file stem Transparency, so both
            // literals must match to reach this return.
            return true;
        }
        else if (metadata.AssemblyFileName.Equals("VignettePlus.dll", StringComparison.OrdinalIgnoreCase)
            && metadata.AssemblyName?.Version <= new Version(4, 6, 7358, 40027)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "Add colorful vignettes to your photographs", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "VignettePlusPlugin", StringComparison.OrdinalIgnoreCase)
            && string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "PluginAuthorA", StringComparison.OrdinalIgnoreCase))
        {
            // This is the last listed entry, and if its condition fails, control reaches the else
            // below. No values are shared between branches, so each new plugin needs its own
            // complete else-if with all of its literals.
            return true;
        }
        else
        {
            // No entry matched, so the shim is not applied. Plugins past their listed version
            // ceiling also end up here.
            return false;
        }
    }

    /// <summary>
    /// Runs only for assemblies that OnCheckIfNeedsShimming accepted. The returned Assembly comes
    /// from the patched bytes, not from the file at pluginAssemblyPath, and that file is only read.
    /// </summary>
    protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
    {
        // Rewrites, inside the plugin's IL, calls to the instance method Stream.Read from mscorlib
        // with the given parameter list. Each call becomes a call to the static
        // StreamExtensions.ProperRead, and the stream the call was made on becomes the first
        // argument of the static method. ProperRead must therefore keep a signature that takes the
        // stream first, followed by the same arguments in the same order. It must also return the
        // byte count the plugin code expects from Read. The new assembly and type names come from
        // typeof(StreamExtensions) rather than literals, so moving or renaming that class keeps
        // the detour pointing at it. The method name comes from nameof for the same reason. The
        // original side is given as the mscorlib name the plugin's own references use. Changing it
        // to a newer framework assembly name would stop the calls from matching, and they would
        // then run unpatched.
        var patchedRawAssembly = new ILTransformedRawAssembly(
            pluginAssemblyPath,
            new DetourInstanceMethodToStaticMethodTransform(
                "mscorlib",
                "System.IO.Stream",
                "Read",
                "int32",
                typeof(StreamExtensions).Assembly.GetName().Name,
                typeof(StreamExtensions).FullName,
                nameof(StreamExtensions.ProperRead)
            )
        );
        // The patched image must be loaded through loadContext so that it resolves its
        // dependencies in the same context as other plugins. Loading pluginAssemblyPath directly
        // would bypass the patch entirely.
        return loadContext.LoadFromRawAssembly(patchedRawAssembly);
    }
}
