using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using PaintDotNet.Collections;
using PaintDotNet.Runtime;

namespace PaintDotNet.Controls
{
    /// <summary>
    /// Provides helper methods for adding dynamic cursor behavior to <see cref="Control"/> instances.
    /// </summary>
    internal static class DynamicCursor
    {
        private static readonly object CursorSourceKey = new();
        private static readonly object ControlIsSettingKey = new();

        /// <summary>
        /// Sets the cursor on a control, taking into account any <see cref="IDynamicCursorSource"/>
        /// specific behavior associated with the cursor.
        /// </summary>
        /// <param name="control">The control to set the cursor on.</param>
        /// <param name="cursor">The cursor to set on the control.</param>
        public static void Set(Control control, Cursor cursor)
        {
            // The previous flag is saved and restored, so nested Set calls on the same control
            // keep the outer call's state.
            var wasSetting = IsSetting(control);
            SetIsSetting(control, true);

            try
            {
                control.Cursor = cursor;
            }
            finally
            {
                SetIsSetting(control, wasSetting);
            }
        }

        /// <summary>
        /// True only while Set is assigning the cursor. DynamicCursorHook follows a cursor's source
        /// only when the cursor was assigned this way.
        /// </summary>
        internal static bool IsSetting(Control control)
        {
            if (control.TryGetValue(ControlIsSettingKey, out bool isSetting))
            {
                return isSetting;
            }

            return false;
        }

        private static void SetIsSetting(Control control, bool value)
        {
            if (value)
            {
                control.SetValue(ControlIsSettingKey, BooleanUtil.GetBoxed(true));
            }
            else
            {
                // false is stored as a missing key rather than a boxed false, so an unset control
                // behaves the same as one that was reset.
                control.RemoveValue(ControlIsSettingKey);
            }
        }

        /// <summary>
        /// The source is stored on the Cursor object itself, so any control showing that cursor can
        /// find it.
        /// </summary>
        internal static void SetSource(Cursor cursor, IDynamicCursorSource source)
        {
            cursor.SetValue(CursorSourceKey, source);
        }

        internal static void RemoveSource(Cursor cursor)
        {
            cursor.RemoveValue(CursorSourceKey);
        }

        internal static bool TryGetSource(Cursor cursor, [NotNullWhen(true)] out IDynamicCursorSource? source)
        {
            return cursor.TryGetValue(CursorSourceKey, out source);
        }
    }
}
