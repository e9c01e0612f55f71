/*
 * Compares two raw pointer infos field by field, stopping at the first field that differs.
 */
namespace PaintDotNet.Input
{
    internal readonly partial struct RawPointerInfo
    {
        /// <summary>
        /// Two infos are equal when every field of the native record is; the record's padding is
        /// not compared.
        /// </summary>
        public bool Equals(RawPointerInfo other)
        {
            // The fields follow POINTER_INFO's order. A field added to RawPointerInfo must be
            // added here too, or two infos that differ only in that field will compare equal.
            return this.PointerType == other.PointerType
                && this.PointerID == other.PointerID
                && this.FrameID == other.FrameID
                && this.PointerFlags == other.PointerFlags
                && this.SourceDeviceHwnd == other.SourceDeviceHwnd
                && this.HwndTarget == other.HwndTarget
                && this.PixelLocation == other.PixelLocation
                && this.HimetricLocation == other.HimetricLocation
                && this.PixelLocationRaw == other.PixelLocationRaw
                && this.HimetricLocationRaw == other.HimetricLocationRaw
                && this.Timestamp == other.Timestamp
                && this.HistoryCount == other.HistoryCount
                && this.InputData == other.InputData
                && this.PointerModifierKeys == other.PointerModifierKeys
                && this.PerformanceCount == other.PerformanceCount
                && this.ButtonChangeType == other.ButtonChangeType;
        }
    }
}
