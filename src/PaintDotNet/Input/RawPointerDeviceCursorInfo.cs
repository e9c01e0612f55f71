/*
 * Wraps a Win32 POINTER_DEVICE_CURSOR_INFO, exposing its cursor ID and cursor type as managed
 * types.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Input
{
    using TerraFX_POINTER_DEVICE_CURSOR_INFO = TerraFX.Interop.Windows.POINTER_DEVICE_CURSOR_INFO;

    internal readonly unsafe struct RawPointerDeviceCursorInfo
    {
        /// <summary>
        /// As the only field, this keeps the layout identical to the native struct, so
        /// RawPointerDeviceInfo.GetCursorInfos can have Win32 fill a buffer of these directly.
        /// </summary>
        private readonly TerraFX_POINTER_DEVICE_CURSOR_INFO cursorInfo;
        public int CursorID => (int)cursorInfo.cursorId;

        public PointerDeviceCursorType CursorType => (PointerDeviceCursorType)cursorInfo.cursor;

        private RawPointerDeviceCursorInfo(TerraFX_POINTER_DEVICE_CURSOR_INFO cursorInfo)
        {
            this.cursorInfo = cursorInfo;
        }
    }
}
