/*
 * Turns a flags combination of plugin block reasons into the localized name of each defined flag
 * it contains.
 */
using PaintDotNet.Resources;
using System.Linq;

namespace PaintDotNet.AppModel;

internal static class PluginBlockReasonUtil
{
    public static string[] GetStrings(PluginBlockReason reason)
    {
        var matchingReasons = EnumUtil
            .GetValues<PluginBlockReason>()
            .Where(v => (reason & v) != 0);

        var localizer = EnumLocalizer.Create(typeof(PluginBlockReason));

        return matchingReasons
            .Select(r => localizer.GetLocalizedEnumValue(r).LocalizedName)
            .ToArray();
    }
}
