/*
 * Receiver for the app model's memory-emergency notice, which arrives through OnMemoryEmergency.
 */
namespace PaintDotNet.Controls
{
    internal interface IDirect2DControlAppModelEventSink
    {
        void OnMemoryEmergency();
    }
}
