/*
 * WIA HRESULT codes as int constants, all in the 0x8021xxxx range with only the low bits varying.
 * Each is written in hex and cast with unchecked because the literal exceeds int.MaxValue:
 * 0x80210006 is 2149646342, which wraps to -2145320954 as an int. WiaError uses these constants as
 * its member values.
 */
namespace PaintDotNet.Wia
{
    internal static class WiaHResults
    {
        /// <summary>
        /// The low parts run from 0x01 to 0x21 with gaps, and the listing order is not numeric
        /// order, so look values up by name.
        /// </summary>
        public const int WIA_ERROR_BUSY = unchecked((int)0x80210006);
        public const int WIA_ERROR_COVER_OPEN = unchecked((int)0x80210016);
        public const int WIA_ERROR_DEVICE_COMMUNICATION = unchecked((int)0x8021000A);
        public const int WIA_ERROR_DEVICE_LOCKED = unchecked((int)0x8021000D);
        public const int WIA_ERROR_EXCEPTION_IN_DRIVER = unchecked((int)0x8021000E);
        public const int WIA_ERROR_GENERAL_ERROR = unchecked((int)0x80210001);
        public const int WIA_ERROR_INCORRECT_HARDWARE_SETTING = unchecked((int)0x8021000C);
        public const int WIA_ERROR_INVALID_COMMAND = unchecked((int)0x8021000B);
        public const int WIA_ERROR_INVALID_DRIVER_RESPONSE = unchecked((int)0x8021000F);
        public const int WIA_ERROR_ITEM_DELETED = unchecked((int)0x80210009);
        public const int WIA_ERROR_LAMP_OFF = unchecked((int)0x80210017);
        public const int WIA_ERROR_MAXIMUM_PRINTER_ENDORSER_COUNTER = unchecked((int)0x80210021);
        public const int WIA_ERROR_MULTI_FEED = unchecked((int)0x80210020);
        public const int WIA_ERROR_OFFLINE = unchecked((int)0x80210005);
        public const int WIA_ERROR_PAPER_EMPTY = unchecked((int)0x80210003);
        public const int WIA_ERROR_PAPER_JAM = unchecked((int)0x80210002);
        public const int WIA_ERROR_PAPER_PROBLEM = unchecked((int)0x80210004);
        public const int WIA_ERROR_WARMING_UP = unchecked((int)0x80210007);
        public const int WIA_ERROR_USER_INTERVENTION = unchecked((int)0x80210008);
        public const int WIA_S_NO_DEVICE_AVAILABLE = unchecked((int)0x80210015);
    }
}
