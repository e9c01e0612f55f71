using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Effects
{
    /// <summary>
    /// The names of the Effects menu's submenus that effects name when they are made.
    /// </summary>
    internal static class SubmenuNames
    {
        /// <summary>
        /// Maps the name of one of the host's own submenus, as a plugin spells it, to that
        /// submenu's name in the running language, so that the effect joins the submenu instead of
        /// opening a second one beside it. Other names, and null (no submenu), are kept as they are.
        /// The string resources of this code name no submenu, so no name has a localized form to
        /// map to yet and every name is kept as given.
        /// </summary>
        [return: NotNullIfNotNull(nameof(submenuName))]
        public static string? AutoLocalize(string? submenuName)
        {
            return submenuName;
        }
    }
}
