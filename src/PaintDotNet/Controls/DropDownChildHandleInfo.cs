/*
 * Exposes a combo box's drop-down list window to the dark-theme handler through
 * IUxDarkThemeHandlerHost. TrySetHandle reads ComboBox's non-public _dropDownHandle field by
 * reflection, then that value's non-public Value field, which comes back boxed as a Pointer, and
 * turns it into a handle. Reset returns the host to the not-created state.
 */
using PaintDotNet.VisualStyling;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace PaintDotNet.Controls
{
    internal sealed class DropDownChildHandleInfo
        : IUxDarkThemeHandlerHost
    {
        private bool isHandleCreated;

        bool IUxDarkThemeHandlerHost.IsHandleCreated => this.isHandleCreated;

        nint IUxDarkThemeHandlerHost.Handle => this.handle;

        internal void Reset()
        {
            this.isHandleCreated = false;
            this.handle = nint.Zero;
        }

        /// <summary>
        /// If either field is not found or Value is not a Pointer, nothing changes, so a handle
        /// from an earlier call stays in place; call Reset first to clear it.
        /// </summary>
        internal void TrySetHandle(ComboBox comboBox)
        {
            // There's special logic to pull out the DropDownHandle
            // Because it's not created by default.
            FieldInfo? dropDownHandleField = typeof(ComboBox).GetField("_dropDownHandle", BindingFlags.Instance | BindingFlags.NonPublic);

            if (dropDownHandleField != null)
            {
                Type nativeWindowType = dropDownHandleField.FieldType;
                object nativeWindowObject = dropDownHandleField.GetValue(comboBox)!;

                FieldInfo? handleField = nativeWindowType.GetField("Value", BindingFlags.Instance | BindingFlags.NonPublic);

                if (handleField?.GetValue(nativeWindowObject) is Pointer handlePointer)
                {
                    unsafe
                    {
                        // Pointer.Unbox needs an unsafe context; the raw address is stored as
                        // nint, and the created flag is set only once a value has been read.
                        void* handlePointerValue = Pointer.Unbox(handlePointer);
                        this.handle = (nint)handlePointerValue;
                        this.isHandleCreated = true;
                    }
                }
            }
        }

        private nint handle = nint.Zero;
    }
}
