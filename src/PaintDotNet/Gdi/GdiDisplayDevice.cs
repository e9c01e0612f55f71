/*
 * Queries one display device by parent device name and index through EnumDisplayDevicesW, keeping
 * the returned DISPLAY_DEVICEW record; a failed query yields null rather than an exception.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Gdi;

using Windows = TerraFX.Interop.Windows.Windows;

internal sealed class GdiDisplayDevice
{
    private readonly DISPLAY_DEVICEW data;
    private string? deviceName;
    private string? deviceString;
    private string? deviceID;
    private string? deviceKey;

    public static unsafe GdiDisplayDevice? Get(string device, int index, GdiEnumDisplayDevicesOptions options = GdiEnumDisplayDevicesOptions.None)
    {
        DISPLAY_DEVICEW dd = default;
        // EnumDisplayDevicesW reads cb to learn the structure size, so it must be set before the
        // call.
        dd.cb = (uint)sizeof(DISPLAY_DEVICEW);

        fixed (char* pDevice = device)
        {
            // A negative index throws OverflowException from the checked cast instead of wrapping
            // to a large unsigned value.
            var success = Windows.EnumDisplayDevicesW(pDevice, checked((uint)index), &dd, (uint)options);
            if (!(bool)success)
            {
                return null;
            }

            return new(dd);
        }
    }

    public GdiDisplayDevice(in DISPLAY_DEVICEW data) => this.data = data;
}
