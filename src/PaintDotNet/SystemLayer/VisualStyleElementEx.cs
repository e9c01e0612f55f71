/*
 * Lazily builds and caches visual style elements from a class name, part and state, creating each
 * one on its first read. The static constructor subscribes to SystemEvents.UserPreferenceChanged.
 * Its handler clears the outer cache and the caches of the nested ComboBox class, so the next read
 * after a preference change rebuilds them.
 */
using Microsoft.Win32;
using System.Windows.Forms.VisualStyles;

namespace PaintDotNet.SystemLayer
{
    internal static class VisualStyleElementEx
    {
        private static volatile VisualStyleElement? commandLink;

        static VisualStyleElementEx()
        {
            // Subscribed once, when the type is first initialized; nothing in this class removes
            // the handler.
            SystemEvents.UserPreferenceChanged += OnSystemEventsUserPreferenceChanged;
        }

        private static void OnSystemEventsUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            commandLink = null;
            ComboBox.OnSystemEventsUserPreferenceChanged();
        }

        /// <summary>
        /// If two threads read an empty field at the same moment, each may create an element; the
        /// last write is kept.
        /// </summary>
        public static VisualStyleElement CommandLink => commandLink ??= VisualStyleElement.CreateElement("BUTTON", 6, 0);

        public static class ComboBox
        {
            private static volatile VisualStyleElement? readOnly;
            private static volatile VisualStyleElement? dropDownRight;

            public static void OnSystemEventsUserPreferenceChanged()
            {
                readOnly = null;
                dropDownRight = null;
            }

            public static VisualStyleElement ReadOnly => readOnly ??= VisualStyleElement.CreateElement("COMBOBOX", 5, 0);

            public static VisualStyleElement DropDownRight => dropDownRight ??= VisualStyleElement.CreateElement("COMBOBOX", 6, 0);
        }
    }
}
