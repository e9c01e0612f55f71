/*
 * Application lifecycle states, with Unknown as the default zero value.
 */
namespace PaintDotNet;

internal enum ApplicationState
{
    Unknown,
    Starting,
    Diagnostics,
    Running,
    Closing,
    Exiting,
}
