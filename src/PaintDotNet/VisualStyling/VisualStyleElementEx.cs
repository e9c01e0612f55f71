/*
 * Lazily creates and caches VisualStyleElement instances for a command-link button and two combo
 * box parts, each given by class name, part and state numbers. A system user-preference change
 * clears every cached field, so the next property read recreates that element. Each getter reads
 * its volatile field once, creates the element if the field is null and stores it. Concurrent
 * first reads may each create an element; whichever is stored last stays cached.
 */
using System.Windows.Forms.VisualStyles;

using Microsoft.Win32;

namespace PaintDotNet.VisualStyling
{
    internal static class VisualStyleElementEx
    {
        static VisualStyleElementEx()
        {
            // The subscription is made once, in the static constructor, and the handler clears the
            // cached fields of both this class and the nested ComboBox class.
            SystemEvents.UserPreferenceChanged += OnSystemEventsUserPreferenceChanged;
        }

        private static volatile VisualStyleElement? commandLink;

        private static void OnSystemEventsUserPreferenceChanged(object? sender, UserPreferenceChangedEventArgs e)
        {
            // Only nulling the field defers creating the new element until CommandLink is next
            // read.
            commandLink = null;
            // ComboBox has no subscription of its own, so its fields are reset only through this
            // call.
            ComboBox.OnSystemEventsUserPreferenceChanged();
        }

        public static VisualStyleElement CommandLink
        {
            get
            {
                // Working on a local copy keeps a reset from the handler, between the null check
                // and the return, from making the getter return null.
                VisualStyleElement? tmp = commandLink;

                if (tmp is null)
                {
                    tmp = VisualStyleElement.CreateElement("BUTTON", 6, 0);
                    commandLink = tmp;
                }

                return tmp;
            }
        }

        public static class ComboBox
        {
            public static void OnSystemEventsUserPreferenceChanged()
            {
                readOnly = null;
                dropDownRight = null;
            }

            private static volatile VisualStyleElement? readOnly;

            /// <summary>
            /// Represents a read-only DropDownList style <see cref="System.Windows.Forms.ComboBox"/>.
            /// </summary>
            public static VisualStyleElement ReadOnly
            {
                get
                {
                    VisualStyleElement? tmp = readOnly;

                    if (tmp is null)
                    {
                        tmp = VisualStyleElement.CreateElement("COMBOBOX", 5, 0);
                        readOnly = tmp;
                    }

                    return tmp;
                }
            }

            private static volatile VisualStyleElement? dropDownRight;

            public static VisualStyleElement DropDownRight
            {
                get
                {
                    VisualStyleElement? tmp = dropDownRight;

                    if (tmp is null)
                    {
                        tmp = VisualStyleElement.CreateElement("COMBOBOX", 6, 0);
                        dropDownRight = tmp;
                    }

                    return tmp;
                }
            }
        }
    }
}
