/*
 * Keeps a GPU choice alive and notifies listeners. Events come in through ReportEvent,
 * IsRefreshing reports whether a refresh is in progress, and RemoveListener returns whether a
 * listener was removed.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Gpu
{
    internal interface IGpuKeepAlive
        : IObjectRef,
          IIsDisposed
    {
        GpuChoice GpuChoice { get; set; }
        bool IsRefreshing { get; }
        bool HasKeepAliveDevice { get; }

        void AddListener(IGpuKeepAliveListener listener);

        bool RemoveListener(IGpuKeepAliveListener listener);

        void ReportEvent(GpuKeepAliveEvent keepAliveEvent);
    }
}
