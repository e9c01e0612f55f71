/*
 * Listener told when a keep-alive refresh starts and when it ends, along with whether anything
 * changed.
 */
namespace PaintDotNet.Gpu
{
    internal interface IGpuKeepAliveListener
    {
        void OnGpuKeepAliveRefreshing(IGpuKeepAlive sender);
        void OnGpuKeepAliveRefreshed(IGpuKeepAlive sender, bool changed);
    }
}
