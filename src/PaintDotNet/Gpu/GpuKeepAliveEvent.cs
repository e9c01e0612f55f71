/*
 * Events reported to the GPU keep-alive, in opposing pairs such as the app being activated and
 * deactivated.
 */
namespace PaintDotNet.Gpu
{
    internal enum GpuKeepAliveEvent
    {
        AppActivated,
        AppDeactivated,
        BatterySaverDisabled,
        BatterySaverEnabled,
        SessionConnected,
        SessionDisconnected,
        WindowMinimized,
        WindowRestoredOrMaximized,
    }
}
