// Stand-in: decoding WM_POINTER* messages into raw pointer events is a Windows-only engine that
// stands nowhere in this build. This plain processor can never be enabled, so TryEnable fails and
// every message is left unprocessed; callers then take pointer input from mouse messages.
using PaintDotNet.Interop;
using System;

namespace PaintDotNet.Input
{
    internal sealed class RawPointerMessageProcessor
        : IRawPointerMessageProcessor
    {
        private readonly IRawPointerEventSink sink;

        public RawPointerMessageProcessor(IRawPointerEventSink sink)
        {
            ArgumentNullException.ThrowIfNull(sink);
            this.sink = sink;
        }

        public bool CanEnable => false;

        public bool IsEnabled => false;

        public bool TryEnable()
        {
            return false;
        }

        public void Disable()
        {
        }

        public ProcessMessageResult ProcessMessage(ref Win32Message m)
        {
            return ProcessMessageResult.Unprocessed;
        }
    }
}
